// Stand-in for Unity's asset types (the engine is not rebuilt): Texture, Texture2D (a real pixel array:
// SetPixel/GetPixel read back what was written; LoadImage keeps the file's bytes and reads a PNG's or
// JPEG's size from its header, without decoding it), RenderTexture, Sprite, AudioClip, TextAsset (UTF-8
// text over its bytes), Material and Shader as plain data. Nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Holds textures, sprites, clips, text, shaders and materials as plain data; a Texture2D keeps
    /// a Color array plus, after LoadImage, the loaded file, and every pixel write drops that file
    /// so later encodes give the raw pixels instead.
    /// </summary>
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
        ETC_RGB4 = 34,
        ETC2_RGBA8 = 47
    }

    public class Texture : Object
    {
        protected int m_Width;
        protected int m_Height;

        public virtual int width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        public virtual int height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        Color[] m_Pixels;
        byte[] m_Encoded;
        TextureFormat m_Format;
        bool m_MipChain;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            m_Format = format;
            m_MipChain = mipmap;
            Allocate(width, height);
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height, format, mipmap)
        {
        }

        void Allocate(int w, int h)
        {
            m_Width = Math.Max(0, w);
            m_Height = Math.Max(0, h);
            m_Pixels = new Color[m_Width * m_Height];
            for (int i = 0; i < m_Pixels.Length; i++)
                m_Pixels[i] = Color.white;
        }

        public override int width
        {
            get { return m_Width; }
            set { throw new Exception("not implemented: a Texture2D's size is set by its constructor, Resize or LoadImage"); }
        }

        public override int height
        {
            get { return m_Height; }
            set { throw new Exception("not implemented: a Texture2D's size is set by its constructor, Resize or LoadImage"); }
        }

        public TextureFormat format
        {
            get { return m_Format; }
        }

        // Copies made by Instantiate must not share the pixels with the original.
        internal Texture2D CloneData()
        {
            Texture2D copy = (Texture2D)MemberwiseClone();
            copy.m_Pixels = (Color[])m_Pixels.Clone();
            return copy;
        }

        int Index(int x, int y)
        {
            if (wrapMode == TextureWrapMode.Clamp)
            {
                x = Mathf.Clamp(x, 0, m_Width - 1);
                y = Mathf.Clamp(y, 0, m_Height - 1);
            }
            else
            {
                x = ((x % m_Width) + m_Width) % m_Width;
                y = ((y % m_Height) + m_Height) % m_Height;
            }
            return y * m_Width + x;
        }

        public Color GetPixel(int x, int y)
        {
            if (m_Pixels.Length == 0)
                return Color.clear;
            return m_Pixels[Index(x, y)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height)
                return;
            m_Pixels[y * m_Width + x] = color;
            m_Encoded = null;
        }

        public Color[] GetPixels()
        {
            return (Color[])m_Pixels.Clone();
        }

        /// <summary>
        /// The mip level is ignored in this stub, unlike Unity, which returns that level's pixels;
        /// the full-size array comes back.
        /// </summary>
        public Color[] GetPixels(int miplevel)
        {
            return GetPixels();
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    block[j * blockWidth + i] = GetPixel(x + i, y + j);
            return block;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length < m_Pixels.Length)
                throw new ArgumentException("Texture2D.SetPixels: the array is smaller than the texture");
            Array.Copy(colors, m_Pixels, m_Pixels.Length);
            m_Encoded = null;
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }

        public void SetPixels32(Color32[] colors)
        {
            if (colors == null || colors.Length < m_Pixels.Length)
                throw new ArgumentException("Texture2D.SetPixels32: the array is smaller than the texture");
            for (int i = 0; i < m_Pixels.Length; i++)
                m_Pixels[i] = colors[i];
            m_Encoded = null;
        }

        /// <summary>
        /// Empty in this stub, unlike Unity, where Apply uploads the changed pixels to the GPU;
        /// here reads already see every write.
        /// </summary>
        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }

        public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
        }

        public bool Resize(int width, int height)
        {
            Allocate(width, height);
            m_Encoded = null;
            return true;
        }

        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
        {
            m_Format = format;
            m_MipChain = hasMipMap;
            return Resize(width, height);
        }

        // Keeps the file's bytes (EncodeToPNG/JPG give them back while no pixel is written) and takes its size.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0)
                return false;
            int w;
            int h;
            // Unity decodes the image into pixels; this stub does not, so after a load the pixels
            // are all white when the header size is read, and keep their old values when it is
            // not.
            if (ReadImageSize(data, out w, out h))
                Allocate(w, h);
            m_Encoded = (byte[])data.Clone();
            return true;
        }

        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            return LoadImage(data);
        }

        public byte[] EncodeToPNG()
        {
            // Unity returns a PNG encoding of the pixels; this stub returns the loaded file or,
            // after any pixel write, bytes that are not a PNG file.
            return Encode();
        }

        public byte[] EncodeToJPG()
        {
            return Encode();
        }

        public byte[] EncodeToJPG(int quality)
        {
            return Encode();
        }

        // The loaded file while untouched; else the raw pixels, RGBA, one byte each, bottom row first.
        byte[] Encode()
        {
            if (m_Encoded != null)
                return (byte[])m_Encoded.Clone();
            byte[] raw = new byte[m_Pixels.Length * 4];
            for (int i = 0; i < m_Pixels.Length; i++)
            {
                Color32 c = m_Pixels[i];
                raw[i * 4] = c.r;
                raw[i * 4 + 1] = c.g;
                raw[i * 4 + 2] = c.b;
                raw[i * 4 + 3] = c.a;
            }
            return raw;
        }

        static bool ReadImageSize(byte[] d, out int w, out int h)
        {
            w = 0;
            h = 0;
            // PNG: signature, then the IHDR chunk with big-endian width and height.
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 0x50 && d[2] == 0x4E && d[3] == 0x47)
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return w > 0 && h > 0;
            }
            // JPEG: walk the segments to the first start-of-frame marker.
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
                    int len = (d[i + 2] << 8) | d[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = (d[i + 5] << 8) | d[i + 6];
                        w = (d[i + 7] << 8) | d[i + 8];
                        return w > 0 && h > 0;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth)
        {
            m_Width = width;
            m_Height = height;
            this.depth = depth;
        }

        public int depth { get; set; }

        public bool Create()
        {
            // Always true in this stub with nothing allocated, where Unity creates the texture on
            // the GPU.
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; set; }

        public Rect rect { get; set; }

        public Vector2 pivot { get; set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite s = new Sprite();
            s.texture = texture;
            s.rect = rect;
            s.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            return s;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }

        public int samples { get; set; }

        public int channels { get; set; } = 1;

        public int frequency { get; set; } = 44100;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.samples = lengthSamples;
            clip.channels = channels;
            clip.frequency = frequency;
            clip.length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            return clip;
        }
    }

    public class TextAsset : Object
    {
        byte[] m_Bytes;

        public TextAsset()
        {
            m_Bytes = new byte[0];
        }

        public TextAsset(byte[] bytes)
        {
            m_Bytes = bytes ?? new byte[0];
        }

        public byte[] bytes
        {
            get { return m_Bytes; }
        }

        // UTF-8, a byte-order mark left out.
        public string text
        {
            get
            {
                int start = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, start, m_Bytes.Length - start);
            }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            Shader s;
            // A name Unity cannot find gives null there; this stub makes and caches a new shader
            // for any non-empty name, so callers never get null for one.
            if (!s_Shaders.TryGetValue(name, out s) || s == null)
            {
                s = new Shader();
                s.name = name;
                s_Shaders[name] = s;
            }
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

        internal Material()
        {
            name = "Default-Material";
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            renderQueue = source.renderQueue;
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_Floats = new Dictionary<string, float>(source.m_Floats);
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
        }

        public Shader shader { get; set; }

        public int renderQueue { get; set; } = -1;

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetColor(string propertyName, Color color)
        {
            m_Colors[propertyName] = color;
        }

        public Color GetColor(string propertyName)
        {
            Color c;
            return m_Colors.TryGetValue(propertyName, out c) ? c : Color.white;
        }

        public void SetFloat(string propertyName, float value)
        {
            m_Floats[propertyName] = value;
        }

        public float GetFloat(string propertyName)
        {
            float f;
            return m_Floats.TryGetValue(propertyName, out f) ? f : 0f;
        }

        public void SetTexture(string propertyName, Texture texture)
        {
            m_Textures[propertyName] = texture;
        }

        public Texture GetTexture(string propertyName)
        {
            Texture t;
            return m_Textures.TryGetValue(propertyName, out t) ? t : null;
        }
    }
}
