// Stands in for UnityEngine's Texture, Texture2D (with a small PNG decoder), RenderTexture, Material, Shader and Graphics.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        /// <summary>Rows run bottom to top, as in Unity.</summary>
        public Color[] GetPixels() { return (Color[])pixels.Clone(); }

        public void SetPixels(Color[] colors)
        {
            // An array longer than width*height is also rejected here, though the message, like
            // Unity, asks only for at least width*height.
            if (colors.Length != pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, pixels, pixels.Length);
        }

        public Color GetPixel(int x, int y)
        {
            // Out-of-range coordinates are always clamped here, while Unity clamps or repeats them
            // by the texture's wrap mode.
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return pixels[y * width + x];
        }

        /// <summary>Uploads to the GPU in Unity; here it does nothing.</summary>
        public void Apply() { }

        /// <summary>Decodes an 8-bit, non-interlaced PNG (grey, RGB, palette, grey+alpha, RGBA) and resizes the texture to it.</summary>
        public bool LoadImage(byte[] data)
        {
            Color[] decoded;
            int w, h;
            // Unity's LoadImage also reads JPG. Here any data that is not such a PNG returns false
            // and leaves the size and pixels unchanged.
            if (data == null || !PngDecoder.Decode(data, out w, out h, out decoded)) return false;
            width = w;
            height = h;
            pixels = decoded;
            return true;
        }
    }

    public class RenderTexture : Texture
    {
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        /// <summary>
        /// The shader is ignored and SetVector stores nothing, so only textures passed to
        /// SetTexture can be read back.
        /// </summary>
        public Material(Shader shader) { }

        public void SetVector(string name, Vector4 value) { }
        public void SetTexture(string name, Texture value) { textures[name] = value; }

        public Texture GetTexture(string name)
        {
            Texture value;
            return textures.TryGetValue(name, out value) ? value : null;
        }
    }

    public static class Graphics
    {
        /// <summary>Nothing is rendered.</summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
        public static void Blit(Texture source, RenderTexture dest) { }
    }

    internal static class PngDecoder
    {
        internal static bool Decode(byte[] data, out int width, out int height, out Color[] pixels)
        {
            width = height = 0;
            pixels = null;
            byte[] sig = { 137, 80, 78, 71, 13, 10, 26, 10 };
            if (data.Length < 8) return false;
            for (int i = 0; i < 8; i++) if (data[i] != sig[i]) return false;
            int bitDepth = 0, colorType = 0, interlace = 0;
            byte[] palette = null, trns = null;
            MemoryStream idat = new MemoryStream();
            int pos = 8;
            while (pos + 8 <= data.Length)
            {
                int len = (data[pos] << 24) | (data[pos + 1] << 16) | (data[pos + 2] << 8) | data[pos + 3];
                string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
                int start = pos + 8;
                if (len < 0 || start + len > data.Length) return false;
                if (type == "IHDR")
                {
                    width = Int(data, start);
                    height = Int(data, start + 4);
                    bitDepth = data[start + 8];
                    colorType = data[start + 9];
                    interlace = data[start + 12];
                }
                else if (type == "PLTE") palette = Slice(data, start, len);
                else if (type == "tRNS") trns = Slice(data, start, len);
                else if (type == "IDAT") idat.Write(data, start, len);
                else if (type == "IEND") break;
                pos = start + len + 4;
            }
            int channels = colorType == 0 ? 1 : colorType == 2 ? 3 : colorType == 3 ? 1 : colorType == 4 ? 2 : colorType == 6 ? 4 : 0;
            if (bitDepth != 8 || interlace != 0 || channels == 0 || width <= 0 || height <= 0 || idat.Length < 2) return false;
            if (colorType == 3 && palette == null) return false;

            int stride = width * channels;
            byte[] raw = new byte[(stride + 1) * height];
            try
            {
                using (DeflateStream z = new DeflateStream(new MemoryStream(idat.ToArray(), 2, (int)idat.Length - 2), CompressionMode.Decompress))
                {
                    int read = 0, n;
                    while (read < raw.Length && (n = z.Read(raw, read, raw.Length - read)) > 0) read += n;
                    if (read < raw.Length) return false;
                }
            }
            catch (InvalidDataException)
            {
                return false;
            }

            byte[] cur = new byte[stride], prev = new byte[stride];
            pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
            {
                int filter = raw[y * (stride + 1)];
                Array.Copy(raw, y * (stride + 1) + 1, cur, 0, stride);
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= channels ? cur[i - channels] : 0, b = prev[i], c = i >= channels ? prev[i - channels] : 0;
                    int add;
                    switch (filter)
                    {
                        case 0: add = 0; break;
                        case 1: add = a; break;
                        case 2: add = b; break;
                        case 3: add = (a + b) / 2; break;
                        case 4: add = Paeth(a, b, c); break;
                        default: return false;
                    }
                    cur[i] = (byte)(cur[i] + add);
                }
                int row = height - 1 - y;
                for (int x = 0; x < width; x++)
                {
                    int o = x * channels;
                    float r, g, bl, al = 1f;
                    switch (colorType)
                    {
                        case 0: r = g = bl = cur[o] / 255f; break;
                        case 2: r = cur[o] / 255f; g = cur[o + 1] / 255f; bl = cur[o + 2] / 255f; break;
                        case 3:
                            int idx = cur[o];
                            if (idx * 3 + 2 >= palette.Length) return false;
                            r = palette[idx * 3] / 255f; g = palette[idx * 3 + 1] / 255f; bl = palette[idx * 3 + 2] / 255f;
                            if (trns != null && idx < trns.Length) al = trns[idx] / 255f;
                            break;
                        case 4: r = g = bl = cur[o] / 255f; al = cur[o + 1] / 255f; break;
                        default: r = cur[o] / 255f; g = cur[o + 1] / 255f; bl = cur[o + 2] / 255f; al = cur[o + 3] / 255f; break;
                    }
                    pixels[row * width + x] = new Color(r, g, bl, al);
                }
                byte[] t = prev; prev = cur; cur = t;
            }
            return true;
        }

        static int Int(byte[] d, int p) { return (d[p] << 24) | (d[p + 1] << 16) | (d[p + 2] << 8) | d[p + 3]; }

        static byte[] Slice(byte[] d, int start, int len)
        {
            byte[] r = new byte[len];
            Array.Copy(d, start, r, 0, len);
            return r;
        }

        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }
    }
}
