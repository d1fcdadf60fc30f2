// Stand-in for the Unity engine's Resources and TextAsset (not Unity): assets are files in a Resources folder beside the program.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; private set; }

        public TextAsset(string text)
        {
            this.text = text;
        }

        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] imageExtensions = { ".png", ".jpg", ".jpeg" };
        static readonly string[] textExtensions = { ".txt", ".xml", ".bytes" };

        public static T Load<T>(string path) where T : Object
        {
            // The type does not steer the file search here: when an image and a text file share
            // the path, the image wins and a TextAsset request gets null, whereas Unity's Load<T>
            // looks for an asset of type T at the path.
            return Load(path) as T;
        }

        public static Object Load(string path)
        {
            if (cache.TryGetValue(path, out Object found))
            {
                return found;
            }
            string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            Object asset = null;
            foreach (string ext in imageExtensions)
            {
                if (asset == null && File.Exists(basePath + ext))
                {
                    Texture2D tex = new Texture2D(2, 2);
                    tex.LoadImage(File.ReadAllBytes(basePath + ext));
                    asset = tex;
                }
            }
            foreach (string ext in textExtensions)
            {
                if (asset == null && File.Exists(basePath + ext))
                {
                    asset = new TextAsset(File.ReadAllText(basePath + ext));
                }
            }
            if (asset != null)
            {
                asset.name = Path.GetFileName(path);
                cache[path] = asset;
            }
            return asset;
        }
    }
}
