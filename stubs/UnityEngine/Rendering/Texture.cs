// Stand-in for Unity's textures and Sprite: sizes and pixels held in memory (render textures hold one clear colour); PNG encoding is real.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;

        internal int width => m_Width;

        internal int height => m_Height;
    }

    public class Texture2D : Texture
    {
        private readonly TextureFormat m_Format;
        private Color[] m_Pixels;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = Math.Max(1, width);
            m_Height = Math.Max(1, height);
            m_Format = textureFormat;
            m_Pixels = new Color[m_Width * m_Height];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < m_Width && y < m_Height)
            {
                m_Pixels[y * m_Width + x] = color;
            }
        }

        // Uploads to the graphics card in Unity; nothing to do here.
        public void Apply()
        {
        }

        // Copies the active render texture (its clear colour) into the rectangle at (destX, destY).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            Color fill = RenderTexture.active != null ? RenderTexture.active.m_Clear : Color.black;
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    SetPixel(destX + x, destY + y, fill);
                }
            }
        }

        // A PNG file of the pixels (RGB for RGB24, else RGBA), rows from the top as PNG stores them.
        public byte[] EncodeToPNG()
        {
            bool alpha = m_Format != TextureFormat.RGB24;
            int channels = alpha ? 4 : 3;
            byte[] raw = new byte[m_Height * (1 + m_Width * channels)];
            int i = 0;
            for (int row = m_Height - 1; row >= 0; row--)
            {
                raw[i++] = 0;
                for (int x = 0; x < m_Width; x++)
                {
                    Color c = m_Pixels[row * m_Width + x];
                    raw[i++] = ToByte(c.r);
                    raw[i++] = ToByte(c.g);
                    raw[i++] = ToByte(c.b);
                    if (alpha)
                    {
                        raw[i++] = ToByte(c.a);
                    }
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            WriteInt(header, 0, m_Width);
            WriteInt(header, 4, m_Height);
            header[8] = 8;
            header[9] = (byte)(alpha ? 6 : 2);
            WriteChunk(png, "IHDR", header);
            MemoryStream compressed = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Fastest, true))
            {
                zlib.Write(raw, 0, raw.Length);
            }
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static byte ToByte(float v)
        {
            return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f);
        }

        private static void WriteInt(byte[] buffer, int at, int value)
        {
            buffer[at] = (byte)(value >> 24);
            buffer[at + 1] = (byte)(value >> 16);
            buffer[at + 2] = (byte)(value >> 8);
            buffer[at + 3] = (byte)value;
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] head = new byte[8];
            WriteInt(head, 0, data.Length);
            for (int k = 0; k < 4; k++)
            {
                head[4 + k] = (byte)type[k];
            }
            stream.Write(head, 0, 8);
            stream.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFFu;
            for (int k = 4; k < 8 + data.Length; k++)
            {
                crc ^= k < 8 ? head[k] : data[k - 8];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            byte[] tail = new byte[4];
            WriteInt(tail, 0, (int)~crc);
            stream.Write(tail, 0, 4);
        }
    }

    public class RenderTexture : Texture
    {
        // Nothing is drawn into it; it holds the colour it was last cleared to.
        internal Color m_Clear = Color.black;

        static RenderTexture()
        {
            PlayerLoopHooks.Reset += () => active = null;
        }

        public RenderTexture(int width, int height, int depth)
        {
            m_Width = Math.Max(1, width);
            m_Height = Math.Max(1, height);
        }

        public static RenderTexture active { get; set; }
    }

    public class Sprite : Object
    {
        private Rect m_Rect;
        private Vector2 m_Pivot;

        private Sprite()
        {
        }

        // The pixel rectangle of the texture it shows.
        public Rect rect => m_Rect;

        // In pixels from the rectangle's bottom-left corner.
        public Vector2 pivot => m_Pivot;

        // How the host makes a placeholder sprite, as in Unity; pivot is given as a fraction of the rectangle.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite
            {
                m_Rect = rect,
                m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height)
            };
        }
    }
}
