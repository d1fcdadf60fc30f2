// Stand-in for Unity's rendering classes (not Unity): renderers, materials, textures with real pixels, sprites, text meshes.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        private Material shared;
        private bool instanced;

        // As in Unity, the first read makes this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!instanced)
                {
                    shared = shared != null ? new Material(shared) : new Material();
                    instanced = true;
                }
                return shared;
            }
            set
            {
                shared = value;
                instanced = true;
            }
        }

        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                // In this stub a SpriteRenderer's bounds ignore its sprite, and rotation is
                // ignored for every renderer: the box is lossyScale times meshSize, a unit cube
                // unless a MeshRenderer sets it. Unity builds bounds from the actual sprite or
                // mesh in world space.
                Vector3 mesh = this is MeshRenderer ? ((MeshRenderer)this).meshSize : Vector3.one;
                Vector3 size = new Vector3(Math.Abs(scale.x) * mesh.x, Math.Abs(scale.y) * mesh.y, Math.Abs(scale.z) * mesh.z);
                return new Bounds(transform.position, size);
            }
        }

        // Enabled, active and overlapping the main camera's view rectangle (x and y only).
        public bool isVisible
        {
            get
            {
                Camera cam = Camera.main;
                if (!enabled || !gameObject.activeInHierarchy || cam == null)
                {
                    return false;
                }
                Vector3 camPos = cam.transform.position;
                float halfH = cam.orthographicSize;
                float halfW = halfH * cam.aspect;
                Bounds b = bounds;
                Vector3 half = b.size * 0.5f;
                return b.center.x - half.x <= camPos.x + halfW && b.center.x + half.x >= camPos.x - halfW
                    && b.center.y - half.y <= camPos.y + halfH && b.center.y + half.y >= camPos.y - halfH;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
        // Stand-in only: the size of the mesh in its own units (a Plane is 10 x 0 x 10).
        public Vector3 meshSize = Vector3.one;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
        private readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            textures = new Dictionary<string, Texture>(source.textures);
            scales = new Dictionary<string, Vector2>(source.scales);
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetTexture(string name, Texture value)
        {
            textures[name] = value;
        }

        public Texture GetTexture(string name)
        {
            Texture value;
            return textures.TryGetValue(name, out value) ? value : null;
        }

        public void SetTextureScale(string name, Vector2 value)
        {
            scales[name] = value;
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            offsets[name] = value;
        }
    }

    public enum TextureFormat
    {
        ARGB32 = 5
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    // Pixels are kept as Unity keeps them: row 0 is the bottom row.
    public class Texture2D : Texture
    {
        private Color[] pixels;

        public Texture2D(int width, int height)
        {
            Resize(width, height);
        }

        /// <summary>
        /// The format and mipChain arguments are ignored in this stub and pixels are always kept as
        /// Color values, whereas Unity allocates the texture in the given format, with or without
        /// mipmaps.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height)
        {
        }

        private void Resize(int w, int h)
        {
            width = w;
            height = h;
            pixels = new Color[w * h];
        }

        // Decodes PNG or JPG bytes; the texture takes the image's size. False when the bytes are no image.
        public bool LoadImage(byte[] data)
        {
            ImageResult image;
            try
            {
                image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            Resize(image.Width, image.Height);
            for (int y = 0; y < height; y++)
            {
                int src = (height - 1 - y) * width * 4;
                for (int x = 0; x < width; x++)
                {
                    int i = src + x * 4;
                    pixels[y * width + x] = new Color(image.Data[i] / 255f, image.Data[i + 1] / 255f, image.Data[i + 2] / 255f, image.Data[i + 3] / 255f);
                }
            }
            return true;
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
            {
                Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
            }
            return block;
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int row = 0; row < blockHeight; row++)
            {
                Array.Copy(colors, row * blockWidth, pixels, (y + row) * width + x, blockWidth);
            }
        }

        /// <summary>
        /// Empty in this stub, because pixel changes already sit in the array that GetPixels and
        /// EncodeToJPG read; in Unity, Apply is what uploads changed pixels to the GPU for
        /// rendering.
        /// </summary>
        public void Apply()
        {
        }

        public byte[] EncodeToJPG()
        {
            return EncodeToJPG(75);
        }

        public byte[] EncodeToJPG(int quality)
        {
            byte[] data = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
            {
                int dst = (height - 1 - y) * width * 4;
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    int i = dst + x * 4;
                    data[i] = ToByte(c.r);
                    data[i + 1] = ToByte(c.g);
                    data[i + 2] = ToByte(c.b);
                    data[i + 3] = ToByte(c.a);
                }
            }
            using (MemoryStream stream = new MemoryStream())
            {
                new ImageWriter().WriteJpg(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, quality);
                return stream.ToArray();
            }
        }

        private static byte ToByte(float value)
        {
            return (byte)Math.Round(Math.Clamp(value, 0f, 1f) * 255f);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public Sprite()
        {
        }

        // As in Unity, a rect that does not lie inside the texture is rejected.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (texture == null)
            {
                throw new ArgumentNullException("texture");
            }
            if (rect.x < 0 || rect.y < 0 || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
            {
                throw new ArgumentException("Could not create sprite (" + rect.x + ", " + rect.y + ", " + rect.width + ", " + rect.height + ") from a " + texture.width + "x" + texture.height + " texture.");
            }
            // The pivot argument is dropped in this stub, so these sprites carry no pivot, while
            // Unity stores it on the sprite.
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            return sprite;
        }
    }

    public class Font : Object
    {
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Font font;
    }

    public class GUIText : Behaviour
    {
        public string text = "";
    }
}
