// Backend stand-in: writes small RGB PNG images made of horizontal colour bands (the seed pictures).
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Server
{
    public static class Png
    {
        static uint[] crcTable;

        public static byte[] Bands(int w, int h, string[] colours)
        {
            byte[] raw = new byte[(w * 3 + 1) * h];
            for (int y = 0; y < h; y++)
            {
                string hex = colours[Math.Min(y * colours.Length / h, colours.Length - 1)].TrimStart('#');
                int rgb = Convert.ToInt32(hex, 16);
                int row = y * (w * 3 + 1);
                for (int x = 0; x < w; x++)
                {
                    raw[row + 1 + x * 3] = (byte)(rgb >> 16);
                    raw[row + 2 + x * 3] = (byte)(rgb >> 8);
                    raw[row + 3 + x * 3] = (byte)rgb;
                }
            }
            MemoryStream z = new MemoryStream();
            z.WriteByte(0x78); z.WriteByte(0x9C);
            using (DeflateStream d = new DeflateStream(z, CompressionMode.Compress, true)) d.Write(raw, 0, raw.Length);
            uint a = 1, b = 0;
            foreach (byte x in raw) { a = (a + x) % 65521; b = (b + a) % 65521; }
            Be(z, (b << 16) | a);
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            MemoryStream ihdr = new MemoryStream();
            Be(ihdr, (uint)w); Be(ihdr, (uint)h);
            ihdr.Write(new byte[] { 8, 2, 0, 0, 0 }, 0, 5);
            Chunk(png, "IHDR", ihdr.ToArray());
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Be(Stream s, uint v)
        {
            s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v);
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] t = Encoding.ASCII.GetBytes(type);
            Be(s, (uint)data.Length);
            s.Write(t, 0, 4);
            s.Write(data, 0, data.Length);
            uint c = Crc(Crc(0xFFFFFFFF, t), data) ^ 0xFFFFFFFF;
            Be(s, c);
        }

        static uint Crc(uint c, byte[] data)
        {
            if (crcTable == null)
            {
                uint[] t = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint k = n;
                    for (int i = 0; i < 8; i++) k = (k & 1) != 0 ? 0xEDB88320 ^ (k >> 1) : k >> 1;
                    t[n] = k;
                }
                crcTable = t;
            }
            foreach (byte x in data) c = crcTable[(c ^ x) & 0xFF] ^ (c >> 8);
            return c;
        }
    }
}
