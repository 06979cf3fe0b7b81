// Plain stand-in for part of the Unity engine: textures, sprites, materials, renderers, the camera,
// particle systems, the animator and WWW. Nothing is drawn; the state the game reads back is real:
// textures hold real pixels, EncodeToPNG gives real PNG bytes, bounds follow the transforms.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    /// <summary>
    /// Keeps Unity's graphics types as plain in-memory state. Texture2D stores a flat Color array
    /// indexed y * width + x, with row 0 at the bottom. EncodeToPNG and DecodePNG flip rows to and
    /// from PNG's top-first order. LoadImage sizes the texture from the PNG header. WWW reads its
    /// file on first access to bytes, and its texture getter passes those bytes to LoadImage.
    /// Sprite and SpriteRenderer work their bounds out from the sprite rect, the pivot in pixels
    /// and pixelsPerUnit.
    /// </summary>
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture : Object
    {
        internal int m_Width, m_Height;
        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }
    }

    public sealed class Texture2D : Texture
    {
        Color[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// The format and mipChain arguments are ignored, unlike Unity, which keeps the format
        /// given. Every texture here stores Color values and encodes as RGBA.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = new Color[width * height];
        }

        internal override Object CloneAsset()
        {
            var t = (Texture2D)base.CloneAsset();
            t.m_Pixels = (Color[])m_Pixels.Clone();
            return t;
        }

        public Color GetPixel(int x, int y)
        {
            x = Mathf.Clamp(x, 0, m_Width - 1);
            y = Mathf.Clamp(y, 0, m_Height - 1);
            return m_Pixels[y * m_Width + x];
        }
        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) m_Pixels[y * m_Width + x] = color;
        }
        public void SetPixels(Color[] colors) { Array.Copy(colors, m_Pixels, m_Pixels.Length); }
        /// <summary>
        /// Apply does nothing here, unlike Unity, which uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }
        void Resize(int width, int height)
        {
            m_Width = width; m_Height = height;
            m_Pixels = new Color[width * height];
        }

        // Nothing is rendered: the region reads back as the clear colour.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.clear);
        }

        // RGBA8 PNG, rows from the top.
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                var row = new byte[1 + m_Width * 4];
                for (int y = m_Height - 1; y >= 0; y--)
                {
                    for (int x = 0; x < m_Width; x++)
                    {
                        Color32 c = m_Pixels[y * m_Width + x];
                        row[1 + x * 4] = c.r; row[2 + x * 4] = c.g; row[3 + x * 4] = c.b; row[4 + x * 4] = c.a;
                    }
                    z.Write(row, 0, row.Length);
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new byte[13];
            BE(ihdr, 0, m_Width); BE(ihdr, 4, m_Height);
            ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        // 8-bit RGB or RGBA PNGs, not interlaced; anything else leaves the 8x8 blank placeholder.
        public bool LoadImage(byte[] data)
        {
            try
            {
                if (DecodePNG(data)) return true;
            }
            catch (Exception) { }
            Resize(8, 8);
            for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Color.white;
            return false;
        }

        bool DecodePNG(byte[] d)
        {
            if (d == null || d.Length < 33 || d[0] != 137 || d[1] != 80) return false;
            int w = 0, h = 0, channels = 0;
            var idat = new MemoryStream();
            for (int p = 8; p + 8 <= d.Length;)
            {
                int len = (d[p] << 24) | (d[p + 1] << 16) | (d[p + 2] << 8) | d[p + 3];
                string type = System.Text.Encoding.ASCII.GetString(d, p + 4, 4);
                if (type == "IHDR")
                {
                    w = (d[p + 8] << 24) | (d[p + 9] << 16) | (d[p + 10] << 8) | d[p + 11];
                    h = (d[p + 12] << 24) | (d[p + 13] << 16) | (d[p + 14] << 8) | d[p + 15];
                    if (d[p + 16] != 8 || d[p + 20] != 0) return false;
                    channels = d[p + 17] == 6 ? 4 : d[p + 17] == 2 ? 3 : 0;
                    if (channels == 0) return false;
                }
                else if (type == "IDAT") idat.Write(d, p + 8, len);
                p += 12 + len;
            }
            int stride = w * channels;
            var raw = new MemoryStream();
            using (var z = new ZLibStream(new MemoryStream(idat.ToArray()), CompressionMode.Decompress)) z.CopyTo(raw);
            byte[] s = raw.ToArray();
            var prev = new byte[stride];
            var cur = new byte[stride];
            Resize(w, h);
            for (int y = 0; y < h; y++)
            {
                int f = s[y * (stride + 1)];
                Array.Copy(s, y * (stride + 1) + 1, cur, 0, stride);
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= channels ? cur[i - channels] : 0, b = prev[i], c = i >= channels ? prev[i - channels] : 0;
                    int pr = f == 1 ? a : f == 2 ? b : f == 3 ? (a + b) / 2 : f == 4 ? Paeth(a, b, c) : 0;
                    cur[i] = (byte)(cur[i] + pr);
                }
                for (int x = 0; x < w; x++)
                    m_Pixels[(h - 1 - y) * w + x] = new Color32(cur[x * channels], cur[x * channels + 1], cur[x * channels + 2], channels == 4 ? cur[x * channels + 3] : (byte)255);
                var t = prev; prev = cur; cur = t;
            }
            return true;
        }

        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }
        static void BE(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            BE(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8; i++) crc = Crc(crc, head[i]);
            foreach (var b in data) crc = Crc(crc, b);
            var tail = new byte[4];
            BE(tail, 0, (int)~crc);
            s.Write(tail, 0, 4);
        }
        static uint Crc(uint crc, byte b)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            return crc;
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }   // in pixels, like Unity
        public float pixelsPerUnit { get; private set; }
        public Bounds bounds
        {
            get
            {
                Vector2 size = rect.size / pixelsPerUnit;
                Vector2 center = (rect.size * 0.5f - pivot) / pixelsPerUnit;
                return new Bounds(center, size);
            }
        }
        Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = Vector2.Scale(pivot, rect.size), pixelsPerUnit = pixelsPerUnit };
        }
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader here, unlike Unity, which returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { m_Name = name }; }
    }

    public class Material : Object
    {
        Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

        /// <summary>
        /// The shader argument is ignored, unlike Unity, where the material keeps and uses it.
        /// </summary>
        public Material(Shader shader) { }
        public Material(Material source)
        {
            m_Name = source.m_Name;
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
        }
        internal override Object CloneAsset() { return new Material(this); }

        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public void SetTexture(string name, Texture value) { m_Textures[name] = value; }
        public Texture GetTexture(string name) { Texture t; return m_Textures.TryGetValue(name, out t) ? t : null; }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] int m_SortingOrder;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] Vector2 m_Size = Vector2.one;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; if (value) m_Size = value.bounds.size; }
        }
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public Vector2 size { get { return m_Size; } set { m_Size = value; } }

        // From the sprite, at the world position and scale.
        public override Bounds bounds
        {
            get
            {
                if (!m_Sprite) return base.bounds;
                Vector2 size = m_Sprite.bounds.size;
                Vector2 pv = new Vector2(m_Sprite.pivot.x / m_Sprite.rect.width, m_Sprite.pivot.y / m_Sprite.rect.height);
                Vector3 center = transform.TransformPoint(Vector2.Scale(size, new Vector2(0.5f, 0.5f) - pv));
                Vector3 s = Vector3.Scale(size, transform.lossyScale);
                return new Bounds(center, new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0));
            }
        }
    }

    // Orthographic mapping over a Screen.width x Screen.height screen centred on the camera.
    public sealed class Camera : Behaviour
    {
        [SerializeField] float m_OrthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (var go in Host.s_Objects.ToArray())
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        var c = go.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }

        float UnitsPerPixel { get { return 2f * m_OrthographicSize / Screen.height; } }
        /// <summary>
        /// Only the camera's position is used, not its rotation, unlike Unity, which applies the
        /// whole camera transform.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * UnitsPerPixel,
                               c.y + (position.y - Screen.height / 2f) * UnitsPerPixel, c.z + position.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) / UnitsPerPixel + Screen.width / 2f,
                               (position.y - c.y) / UnitsPerPixel + Screen.height / 2f, position.z - c.z);
        }
    }

    // State only; Play takes the child systems along, as in Unity.
    public sealed class ParticleSystem : Component
    {
        [NonSerialized] bool m_Playing;

        public bool isPlaying { get { return m_Playing; } }
        public void Play() { foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) p.m_Playing = true; }
    }

    // Nothing reads the animator's state back, so Play and SetBool keep none.
    public sealed class Animator : Behaviour
    {
        public void Play(string stateName, int layer, float normalizedTime) { }
        public void SetBool(string name, bool value) { }
    }

    // Loads a local file (file:// or a path), done the next frame. Image files that cannot be decoded
    // give an 8x8 blank placeholder, like Unity's failed load; a missing file gives no bytes.
    public sealed class WWW : YieldInstruction
    {
        readonly int m_Frame;
        byte[] m_Bytes;
        bool m_Loaded;
        Texture2D m_Texture;

        public WWW(string url)
        {
            this.url = url;
            m_Frame = Time.s_Frame;
        }
        public string url { get; private set; }
        public bool isDone { get { return Time.s_Frame > m_Frame; } }
        internal override bool keepWaiting { get { return !isDone; } }

        void Load()
        {
            if (m_Loaded) return;
            m_Loaded = true;
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            if ((!url.Contains("://") || url.StartsWith("file://")) && File.Exists(path)) m_Bytes = File.ReadAllBytes(path);
        }
        public byte[] bytes { get { Load(); return m_Bytes ?? new byte[0]; } }
        public Texture2D texture
        {
            get
            {
                if (m_Texture == null)
                {
                    m_Texture = new Texture2D(2, 2);
                    m_Texture.LoadImage(bytes);
                    m_Texture.name = Path.GetFileNameWithoutExtension(url);
                }
                return m_Texture;
            }
        }
    }
}
