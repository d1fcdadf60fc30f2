// Stand-in for Unity's WWW (not Unity): file:// reads the file; http(s) is answered from a local content folder, or fails offline.
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        // Stand-in only: where http(s)://host/path is looked up, as <contentFolder>/host/path.
        public static string contentFolder = Path.Combine(AppContext.BaseDirectory, "content");

        private readonly int startFrame;

        public string error { get; private set; }
        public byte[] bytes { get; private set; }

        public WWW(string url)
        {
            startFrame = Time.frameCount;
            bytes = new byte[0];
            string path = null;
            Uri uri;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                // "file:///" + an absolute path gives extra slashes; one is kept (none before a drive letter).
                path = url.Substring("file://".Length).TrimStart('/');
                if (!(path.Length > 1 && path[1] == ':'))
                {
                    path = "/" + path;
                }
            }
            else if (Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == "http" || uri.Scheme == "https"))
            {
                // As on a device without a connection: an error and no bytes.
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    error = "Cannot resolve destination host";
                    return;
                }
                path = Path.Combine(contentFolder, uri.Host) + Uri.UnescapeDataString(uri.AbsolutePath);
            }
            else
            {
                error = "Malformed URL: " + url;
                return;
            }
            if (File.Exists(path))
            {
                bytes = File.ReadAllBytes(path);
            }
            else
            {
                error = "404 Not Found: " + url;
            }
        }

        // The answer arrives on the frame after the request.
        public bool isDone
        {
            get { return Time.frameCount > startFrame; }
        }

        // A new texture each time, as in Unity.
        public Texture2D texture
        {
            get
            {
                Texture2D tex = new Texture2D(2, 2);
                tex.LoadImage(bytes);
                return tex;
            }
        }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            tex.LoadImage(bytes);
        }

        public void Dispose()
        {
        }
    }
}
