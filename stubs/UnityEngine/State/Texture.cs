// Stand-in for UnityEngine.Texture, Texture2D and RenderTexture: size, pixels and image bytes, no GPU.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7,
        DXT1 = 10,
        DXT5 = 12,
        RGBA4444 = 13,
        BGRA32 = 14,
        ETC_RGB4 = 34
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        ARGBHalf = 2,
        RGB565 = 4,
        ARGB4444 = 5,
        ARGB1555 = 6,
        Default = 7,
        DefaultHDR = 9
    }

    public partial class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;

        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; }
        public float mipMapBias { get; set; }

        public IntPtr GetNativeTexturePtr()
        {
            // Always zero in this stub, whereas Unity returns the GPU texture handle.
            return IntPtr.Zero;
        }
    }

    public partial class Texture2D : Texture
    {
        private Color32[] m_Pixels;
        private byte[] m_ImageBytes;
        private bool m_PixelsChanged;

        // A blank placeholder texture.
        private Texture2D()
            : this(2, 2)
        {
        }

        public Texture2D(int width, int height)
            : this(width, height, TextureFormat.ARGB32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            m_Width = width;
            m_Height = height;
            this.format = format;
            // Gives 1 or 0 in this stub, whereas Unity counts every mip level and gives 1 for a
            // texture without mipmaps.
            mipmapCount = mipmap ? 1 : 0;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
            : this(width, height, format, mipmap)
        {
        }

        // Instantiate(texture) gives a texture with its own pixels.
        internal override Object CloneAsset()
        {
            Texture2D copy = (Texture2D)base.CloneAsset();
            if (m_Pixels != null) copy.m_Pixels = (Color32[])m_Pixels.Clone();
            return copy;
        }

        public TextureFormat format { get; private set; }
        public int mipmapCount { get; private set; }

        // Stand-in only: the image file bytes last given to LoadImage (null if none).
        public byte[] imageBytes { get { return m_ImageBytes; } }

        private Color32[] Pixels
        {
            get
            {
                if (m_Pixels == null || m_Pixels.Length != m_Width * m_Height) m_Pixels = new Color32[m_Width * m_Height];
                return m_Pixels;
            }
        }

        // Keeps the bytes and takes the size from a PNG or JPEG header (pixels are not decoded: they stay blank).
        public bool LoadImage(byte[] data)
        {
            int w;
            int h;
            if (data == null || !ReadImageSize(data, out w, out h)) return false;
            m_ImageBytes = data;
            m_Width = w;
            m_Height = h;
            m_Pixels = null;
            m_PixelsChanged = false;
            return true;
        }

        /// <summary>
        /// markNonReadable is ignored in this stub, whereas Unity makes the texture's pixels
        /// unreadable after loading.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            return LoadImage(data);
        }

        internal static bool ReadImageSize(byte[] d, out int w, out int h)
        {
            w = 0;
            h = 0;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 0x50 && d[2] == 0x4E && d[3] == 0x47)
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return w > 0 && h > 0;
            }
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF)
                    {
                        i++;
                        continue;
                    }
                    byte marker = d[i + 1];
                    if (marker == 0xFF)
                    {
                        i++;
                        continue;
                    }
                    if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7))
                    {
                        i += 2;
                        continue;
                    }
                    int length = (d[i + 2] << 8) | d[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = (d[i + 5] << 8) | d[i + 6];
                        w = (d[i + 7] << 8) | d[i + 8];
                        return w > 0 && h > 0;
                    }
                    i += 2 + length;
                }
            }
            return false;
        }

        public Color GetPixel(int x, int y)
        {
            // Always clamps in this stub, whereas Unity repeats out-of-range coordinates when
            // wrapMode is Repeat.
            x = Mathf.Clamp(x, 0, m_Width - 1);
            y = Mathf.Clamp(y, 0, m_Height - 1);
            return Pixels[y * m_Width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            Pixels[y * m_Width + x] = color;
            m_PixelsChanged = true;
        }

        public Color[] GetPixels()
        {
            Color32[] src = Pixels;
            Color[] result = new Color[src.Length];
            for (int i = 0; i < src.Length; i++)
            {
                result[i] = src[i];
            }
            return result;
        }

        public void SetPixels(Color[] colors)
        {
            Color32[] dst = Pixels;
            for (int i = 0; i < dst.Length && i < colors.Length; i++)
            {
                dst[i] = colors[i];
            }
            m_PixelsChanged = true;
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])Pixels.Clone();
        }

        public void SetPixels32(Color32[] colors)
        {
            Color32[] dst = Pixels;
            Array.Copy(colors, dst, Math.Min(colors.Length, dst.Length));
            m_PixelsChanged = true;
        }

        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }

        /// <summary>
        /// makeNoLongerReadable is ignored in this stub, whereas Unity frees the CPU copy of the
        /// texture, so later pixel reads fail.
        /// </summary>
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
        }

        public bool Resize(int width, int height)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = null;
            m_ImageBytes = null;
            return true;
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            // Copies nothing from the render target, so the pixels stay as they were, yet
            // EncodeToPNG then encodes them instead of returning the loaded bytes; Unity reads the
            // pixels from the active render target.
            m_PixelsChanged = true;
        }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            ReadPixels(source, destX, destY);
        }

        // The loaded PNG as it was, or a real RGBA PNG of the pixels.
        public byte[] EncodeToPNG()
        {
            if (!m_PixelsChanged && m_ImageBytes != null && m_ImageBytes.Length > 8 && m_ImageBytes[0] == 0x89) return (byte[])m_ImageBytes.Clone();
            return Png.Encode(m_Width, m_Height, Pixels);
        }

        private static class Png
        {
            private static uint[] s_Crc;

            public static byte[] Encode(int width, int height, Color32[] pixels)
            {
                MemoryStream raw = new MemoryStream();
                // PNG rows run top to bottom; Unity's pixel rows run bottom to top.
                for (int y = height - 1; y >= 0; y--)
                {
                    raw.WriteByte(0);
                    for (int x = 0; x < width; x++)
                    {
                        Color32 c = pixels[y * width + x];
                        raw.WriteByte(c.r);
                        raw.WriteByte(c.g);
                        raw.WriteByte(c.b);
                        raw.WriteByte(c.a);
                    }
                }
                MemoryStream z = new MemoryStream();
                using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Fastest, true))
                {
                    raw.Position = 0;
                    raw.CopyTo(zs);
                }
                MemoryStream png = new MemoryStream();
                png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
                byte[] ihdr = new byte[13];
                WriteInt(ihdr, 0, width);
                WriteInt(ihdr, 4, height);
                ihdr[8] = 8;
                ihdr[9] = 6;
                WriteChunk(png, "IHDR", ihdr);
                WriteChunk(png, "IDAT", z.ToArray());
                WriteChunk(png, "IEND", new byte[0]);
                return png.ToArray();
            }

            private static void WriteInt(byte[] b, int offset, int v)
            {
                b[offset] = (byte)(v >> 24);
                b[offset + 1] = (byte)(v >> 16);
                b[offset + 2] = (byte)(v >> 8);
                b[offset + 3] = (byte)v;
            }

            private static void WriteChunk(Stream s, string type, byte[] data)
            {
                byte[] len = new byte[4];
                WriteInt(len, 0, data.Length);
                s.Write(len, 0, 4);
                byte[] body = new byte[4 + data.Length];
                for (int i = 0; i < 4; i++)
                {
                    body[i] = (byte)type[i];
                }
                Array.Copy(data, 0, body, 4, data.Length);
                s.Write(body, 0, body.Length);
                byte[] crc = new byte[4];
                WriteInt(crc, 0, (int)Crc(body));
                s.Write(crc, 0, 4);
            }

            private static uint Crc(byte[] data)
            {
                if (s_Crc == null)
                {
                    uint[] table = new uint[256];
                    for (uint n = 0; n < 256; n++)
                    {
                        uint c = n;
                        for (int k = 0; k < 8; k++)
                        {
                            c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                        }
                        table[n] = c;
                    }
                    s_Crc = table;
                }
                uint crc = 0xFFFFFFFFu;
                foreach (byte b in data)
                {
                    crc = s_Crc[(crc ^ b) & 0xFF] ^ (crc >> 8);
                }
                return crc ^ 0xFFFFFFFFu;
            }
        }
    }

    public partial class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        private bool m_Created;

        private RenderTexture()
            : this(256, 256, 24)
        {
        }

        public RenderTexture(int width, int height, int depth)
            : this(width, height, depth, RenderTextureFormat.Default)
        {
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_Width = width;
            m_Height = height;
            this.depth = depth;
            this.format = format;
        }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public int antiAliasing { get; set; }

        public bool Create()
        {
            m_Created = true;
            return true;
        }

        public void Release()
        {
            m_Created = false;
        }

        public bool IsCreated()
        {
            return m_Created;
        }

        public void DiscardContents()
        {
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
        {
            // Always allocates a new texture, whereas Unity reuses pooled textures that
            // ReleaseTemporary returns to the pool.
            return new RenderTexture(width, height, depthBuffer);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
        }
    }
}
