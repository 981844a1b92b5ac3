// Stand-in for UnityEngine.Texture, Texture2D, RenderTexture and Sprite (sizes held; PNG/JPEG headers read, blank images written).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7 }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum FilterMode { Point, Bilinear, Trilinear }

    public class Texture : Object
    {
        protected Texture() { }
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        static readonly Color32 Blank = new Color32(205, 205, 205, 205);
        Color32[] m_Pixels;
        public TextureFormat format { get; private set; }

        Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// mipChain is ignored here, and so is linear in the next constructor, so no mip levels
        /// exist. Unity allocates mip levels when mipChain is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { this.width = width; this.height = height; format = textureFormat; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) : this(width, height, textureFormat, mipChain) { }

        public bool LoadImage(byte[] data) { return LoadImage(data, false); }
        /// <summary>
        /// Only the width and height are read from a PNG or JPEG header. No pixels are decoded and
        /// the stored ones are dropped, so later reads give the blank grey, unlike Unity, which
        /// decodes the image into the texture. markNonReadable is ignored.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            int w, h; bool png;
            m_Pixels = null;
            if (!ReadSize(data, out w, out h, out png)) { width = 8; height = 8; return false; }
            width = w; height = h; format = png ? TextureFormat.ARGB32 : TextureFormat.RGB24;
            return true;
        }

        static bool ReadSize(byte[] d, out int w, out int h, out bool png)
        {
            w = h = 0; png = false;
            if (d == null || d.Length < 24) return false;
            if (d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                png = true;
                w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19]; h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
                return w > 0 && h > 0;
            }
            if (d[0] != 0xFF || d[1] != 0xD8) return false;
            int i = 2;
            while (i + 9 < d.Length)
            {
                if (d[i] != 0xFF) { i++; continue; }
                int m = d[i + 1];
                if (m == 0xFF) { i++; continue; }
                if (m == 0xD8 || m == 0x01 || (m >= 0xD0 && m <= 0xD7)) { i += 2; continue; }
                if (m == 0xD9 || m == 0xDA) return false;
                int len = d[i + 2] << 8 | d[i + 3];
                if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                {
                    h = d[i + 5] << 8 | d[i + 6]; w = d[i + 7] << 8 | d[i + 8];
                    return w > 0 && h > 0;
                }
                i += 2 + len;
            }
            return false;
        }

        Color32[] Pixels()
        {
            if (m_Pixels == null || m_Pixels.Length != width * height)
            {
                m_Pixels = new Color32[width * height];
                for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Blank;
            }
            return m_Pixels;
        }

        public Color GetPixel(int x, int y)
        {
            if (width == 0 || height == 0) return Color.clear;
            // Out-of-range coordinates are always clamped to the edge here, whatever wrapMode is
            // set. Unity clamps or repeats them according to wrapMode. Example: on a 4x4 texture,
            // GetPixel(5, -1) reads pixel (3, 0).
            x = Math.Min(Math.Max(x, 0), width - 1); y = Math.Min(Math.Max(y, 0), height - 1);
            return m_Pixels == null ? (Color)Blank : (Color)m_Pixels[y * width + x];
        }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) Pixels()[y * width + x] = c; }
        public Color[] GetPixels() { return GetPixels(0, 0, width, height); }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var r = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = GetPixel(x + i, y + j);
            return r;
        }
        public void SetPixels(Color[] colors) { SetPixels(0, 0, width, height, colors); }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors == null || colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least width*height");
            Color32[] p = Pixels();
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                {
                    int px = x + i, py = y + j;
                    if (px >= 0 && py >= 0 && px < width && py < height) p[py * width + px] = colors[j * blockWidth + i];
                }
        }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        /// <summary>
        /// Both ReadPixels overloads leave the texture untouched. Unity copies the given rectangle
        /// from the active render target into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }

        public byte[] EncodeToPNG()
        {
            bool rgb = format == TextureFormat.RGB24 || format == TextureFormat.RGB565;
            int bpp = rgb ? 3 : 4, w = Math.Max(width, 1), h = Math.Max(height, 1);
            var raw = new byte[(w * bpp + 1) * h];
            for (int y = 0; y < h; y++)
            {
                int o = y * (w * bpp + 1) + 1, sy = h - 1 - y;
                for (int x = 0; x < w; x++, o += bpp)
                {
                    Color32 c = m_Pixels != null && x < width && sy < height ? m_Pixels[sy * width + x] : Blank;
                    raw[o] = c.r; raw[o + 1] = c.g; raw[o + 2] = c.b; if (!rgb) raw[o + 3] = c.a;
                }
            }
            var z = new MemoryStream();
            z.WriteByte(0x78); z.WriteByte(0x9C);
            using (var ds = new DeflateStream(z, CompressionMode.Compress, true)) ds.Write(raw, 0, raw.Length);
            uint a = 1, b = 0;
            foreach (byte v in raw) { a = (a + v) % 65521; b = (b + a) % 65521; }
            WriteBE(z, b << 16 | a);
            var ihdr = new MemoryStream();
            WriteBE(ihdr, (uint)w); WriteBE(ihdr, (uint)h);
            ihdr.Write(new byte[] { 8, (byte)(rgb ? 2 : 6), 0, 0, 0 }, 0, 5);
            var o2 = new MemoryStream();
            o2.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            Chunk(o2, "IHDR", ihdr.ToArray()); Chunk(o2, "IDAT", z.ToArray()); Chunk(o2, "IEND", new byte[0]);
            return o2.ToArray();
        }

        static void WriteBE(Stream s, uint v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var td = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) td[i] = (byte)type[i];
            Buffer.BlockCopy(data, 0, td, 4, data.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte v in td) { crc ^= v; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1; }
            WriteBE(s, (uint)data.Length); s.Write(td, 0, td.Length); WriteBE(s, ~crc);
        }

        public byte[] EncodeToJPG() { return EncodeToJPG(75); }
        /// <summary>
        /// quality is ignored and no pixel data is encoded. Unity compresses the texture's actual
        /// colors at the requested quality.
        /// </summary>
        public byte[] EncodeToJPG(int quality)
        {
            // A blank (mid-grey) baseline greyscale JPEG of this size: every 8x8 block is DC 0 then end-of-block.
            int w = Math.Max(width, 1), h = Math.Max(height, 1), blocks = ((w + 7) / 8) * ((h + 7) / 8);
            var s = new MemoryStream();
            s.Write(new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 0, 16, (byte)'J', (byte)'F', (byte)'I', (byte)'F', 0, 1, 1, 0, 0, 1, 0, 1, 0, 0 }, 0, 20);
            s.Write(new byte[] { 0xFF, 0xDB, 0, 67, 0 }, 0, 5);
            for (int i = 0; i < 64; i++) s.WriteByte(1);
            s.Write(new byte[] { 0xFF, 0xC0, 0, 11, 8, (byte)(h >> 8), (byte)h, (byte)(w >> 8), (byte)w, 1, 1, 0x11, 0 }, 0, 13);
            foreach (byte cls in new byte[] { 0x00, 0x10 })
            {
                s.Write(new byte[] { 0xFF, 0xC4, 0, 20, cls, 1 }, 0, 6);
                s.Write(new byte[15], 0, 15); s.WriteByte(0);
            }
            s.Write(new byte[] { 0xFF, 0xDA, 0, 8, 1, 1, 0, 0, 63, 0 }, 0, 10);
            long bits = blocks * 2L; int full = (int)(bits / 8), rest = (int)(bits % 8);
            s.Write(new byte[full], 0, full);
            if (rest > 0) s.WriteByte((byte)(0xFF >> rest));
            s.Write(new byte[] { 0xFF, 0xD9 }, 0, 2);
            return s.ToArray();
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        bool m_Created;
        RenderTexture() { }
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; this.depth = depth; this.format = format; }
        public bool Create() { m_Created = true; return true; }
        public bool IsCreated() { return m_Created; }
        public void Release() { m_Created = false; }
        public void DiscardContents() { }
        /// <summary>
        /// Every GetTemporary overload builds a new texture, and ReleaseTemporary does nothing.
        /// Unity hands back textures from a pool and reuses the ones that were released.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(width, height, depthBuffer); }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) { return new RenderTexture(width, height, depthBuffer, format); }
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public class Sprite : Object
    {
        Sprite() { }
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Bounds bounds
        {
            get { return new Bounds(new Vector3((rect.width / 2f - pivot.x) / pixelsPerUnit, (rect.height / 2f - pivot.y) / pixelsPerUnit, 0f), new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0.2f)); }
        }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f, 0, SpriteMeshType.Tight, Vector4.zero); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot, pixelsPerUnit, 0, SpriteMeshType.Tight, Vector4.zero); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
        {
            if (texture == null) return null;
            if (rect.xMax > texture.width || rect.yMax > texture.height)
                throw new ArgumentException(string.Format("Could not create sprite ({0}, {1}, {2}, {3}) from a {4}x{5} texture.", rect.x, rect.y, rect.width, rect.height, texture.width, texture.height));
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
        }
    }
    public enum SpriteMeshType { FullRect, Tight }
}
