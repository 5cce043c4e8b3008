// Stand-in for Unity's assets (Sprite, AudioClip, TextAsset, textures) and Resources: blank placeholders.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
        // Seconds; placeholder clips last one second unless the host says otherwise.
        public float length { get; internal set; } = 1f;
    }

    public class TextAsset : Object
    {
        public TextAsset()
        {
        }

        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    // Pixels are RGBA bytes, rows from the bottom up as in Unity. Nothing renders, so a
    // RenderTexture's pixels stay blank.
    public class Texture : Object
    {
        internal byte[] pixels;

        protected Texture(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        public int width { get; }
        public int height { get; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
            : base(width, height)
        {
        }

        public static RenderTexture active { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
            : base(width, height)
        {
        }

        // Copies the source rectangle of RenderTexture.active (blank when there is none) to destX, destY.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture from = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    int dx = destX + x, dy = destY + y, sx = (int)source.x + x, sy = (int)source.y + y;
                    if (dx < 0 || dy < 0 || dx >= width || dy >= height)
                    {
                        continue;
                    }
                    int to = (dy * width + dx) * 4;
                    if (from != null && sx >= 0 && sy >= 0 && sx < from.width && sy < from.height)
                    {
                        Array.Copy(from.pixels, (sy * from.width + sx) * 4, pixels, to, 4);
                    }
                    else
                    {
                        Array.Clear(pixels, to, 4);
                    }
                }
            }
        }

        // Uploads to the GPU in Unity; here the pixels are already where EncodeToPNG reads them.
        public void Apply()
        {
        }

        // An 8-bit RGBA PNG: signature, IHDR, one zlib IDAT of unfiltered rows (top row first), IEND.
        public byte[] EncodeToPNG()
        {
            int stride = width * 4;
            byte[] raw = new byte[height * (stride + 1)];
            for (int y = 0; y < height; y++)
            {
                Array.Copy(pixels, (height - 1 - y) * stride, raw, y * (stride + 1) + 1, stride);
            }
            MemoryStream packed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
            {
                z.Write(raw, 0, raw.Length);
            }
            byte[] header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8;
            header[9] = 6;
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", packed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] chunk = new byte[data.Length + 12];
            BinaryPrimitives.WriteInt32BigEndian(chunk, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
            data.CopyTo(chunk, 8);
            BinaryPrimitives.WriteUInt32BigEndian(chunk.AsSpan(data.Length + 8), Crc32(chunk, 4, data.Length + 4));
            s.Write(chunk);
        }

        private static uint Crc32(byte[] bytes, int start, int count)
        {
            uint c = 0xFFFFFFFF;
            for (int i = start; i < start + count; i++)
            {
                c ^= bytes[i];
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                }
            }
            return ~c;
        }
    }

    public static class Resources
    {
        // The game's art and sounds are missing: every load gives a blank asset named after the path.
        public static T Load<T>(string path) where T : Object
        {
            T asset = Activator.CreateInstance<T>();
            asset.name = path.Substring(path.LastIndexOf('/') + 1);
            return asset;
        }

        // Unity frees unreferenced assets; here the garbage collector does.
        public static void UnloadUnusedAssets()
        {
        }
    }
}
