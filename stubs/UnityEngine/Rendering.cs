// Stand-in for UnityEngine's Renderer, Material, Texture2D and Camera (Unity itself is not here): they keep state, nothing is drawn.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material m_shared;
        bool m_instanced;

        public bool enabled { get; set; } = true;
        /// <summary>
        /// Unity means rendered by some camera; this stub counts only enabled and an active
        /// hierarchy.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public bool castShadows { get; set; }
        public bool receiveShadows { get; set; }

        public Material sharedMaterial
        {
            get { return m_shared; }
            set { m_shared = value; m_instanced = false; }
        }

        // Like Unity: the first read makes this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (Object.IsNullOrDestroyed(m_shared)) { m_shared = new Material("Default-Material"); m_instanced = true; }
                else if (!m_instanced) { m_shared = new Material(m_shared); m_shared.name += " (Instance)"; m_instanced = true; }
                return m_shared;
            }
            set { m_shared = value; m_instanced = true; }
        }

        /// <summary>
        /// Unity keeps one material per submesh; this stub keeps one, so the getter gives a
        /// one-element array and the setter keeps only element 0.
        /// </summary>
        public Material[] materials
        {
            get { return new[] { material }; }
            set { material = value != null && value.Length > 0 ? value[0] : null; }
        }

        public Material[] sharedMaterials
        {
            get { return new[] { m_shared }; }
            set { sharedMaterial = value != null && value.Length > 0 ? value[0] : null; }
        }

        internal override void OnCloned(Component original) { m_instanced = false; }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }

        /// <summary>
        /// Unity copies the shader and every property; this stub copies only these five, so
        /// renderQueue stays 2000.
        /// </summary>
        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
            mainTextureScale = source.mainTextureScale;
            color = source.color;
        }

        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public Color color { get; set; } = Color.white;
        public int renderQueue { get; set; } = 2000;

        /// <summary>
        /// Unity keeps an offset per texture property; this stub stores only _MainTex, and
        /// GetTextureOffset ignores the name it is given.
        /// </summary>
        public void SetTextureOffset(string propertyName, Vector2 offset) { if (propertyName == "_MainTex") mainTextureOffset = offset; }
        public Vector2 GetTextureOffset(string propertyName) { return mainTextureOffset; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }

    public class Texture2D : Texture
    {
        Color32[] m_pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            this.format = format;
            m_pixels = new Color32[Math.Max(0, width * height)];
        }

        public TextureFormat format { get; private set; }
        /// <summary>
        /// Always 1, and the constructor's mipmap flag is ignored, where Unity counts the mip
        /// levels.
        /// </summary>
        public int mipmapCount { get { return 1; } }

        /// <summary>
        /// Unity clamps or repeats out-of-range coordinates by wrapMode; this stub gives
        /// Color.clear for them.
        /// </summary>
        public Color GetPixel(int x, int y)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return Color.clear;
            return m_pixels[y * width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            m_pixels[y * width + x] = color;
        }

        public Color[] GetPixels()
        {
            Color[] result = new Color[m_pixels.Length];
            for (int i = 0; i < result.Length; i++) result[i] = m_pixels[i];
            return result;
        }

        public void SetPixels(Color[] colors)
        {
            for (int i = 0; i < colors.Length && i < m_pixels.Length; i++) m_pixels[i] = colors[i];
        }

        // Nothing is rendered here: the "screen" read is black.
        public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            Color32 black = new Color32(0, 0, 0, 255);
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    int px = destX + x, py = destY + y;
                    if (px >= 0 && py >= 0 && px < width && py < height) m_pixels[py * width + px] = black;
                }
            }
        }

        /// <summary>
        /// Unity uploads the pixels to the GPU here and can drop the readable copy; this stub does
        /// nothing and the pixels stay readable.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        public void Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            m_pixels = new Color32[width * height];
        }

        // A real PNG of the texture (RGB for RGB24, RGBA otherwise), rows bottom-up like Unity's texture.
        public byte[] EncodeToPNG()
        {
            bool alpha = format != TextureFormat.RGB24 && format != TextureFormat.RGB565;
            int channels = alpha ? 4 : 3;
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] ihdr = new byte[13];
            WriteBE(ihdr, 0, (uint)width);
            WriteBE(ihdr, 4, (uint)height);
            ihdr[8] = 8;
            ihdr[9] = (byte)(alpha ? 6 : 2);
            WriteChunk(png, "IHDR", ihdr);
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                byte[] row = new byte[1 + width * channels];
                for (int y = height - 1; y >= 0; y--)
                {
                    row[0] = 0;
                    for (int x = 0; x < width; x++)
                    {
                        Color32 c = m_pixels[y * width + x];
                        int o = 1 + x * channels;
                        row[o] = c.r; row[o + 1] = c.g; row[o + 2] = c.b;
                        if (alpha) row[o + 3] = c.a;
                    }
                    z.Write(row, 0, row.Length);
                }
            }
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// <summary>
        /// Unity decodes the image; this stub reads only a PNG's IHDR size, so all pixels end up
        /// zeroed, and JPG data returns false and leaves the texture as it was.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[0] != 137 || data[1] != 80) return false;
            int w = (int)ReadBE(data, 16), h = (int)ReadBE(data, 20);
            Resize(w, h);
            return true;
        }

        static void WriteBE(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        static uint ReadBE(byte[] b, int o) { return (uint)(b[o] << 24 | b[o + 1] << 16 | b[o + 2] << 8 | b[o + 3]); }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] len = new byte[4];
            WriteBE(len, 0, (uint)data.Length);
            s.Write(len, 0, 4);
            byte[] typeBytes = System.Text.Encoding.ASCII.GetBytes(type);
            s.Write(typeBytes, 0, 4);
            s.Write(data, 0, data.Length);
            uint crc = Crc(Crc(0xFFFFFFFFu, typeBytes), data) ^ 0xFFFFFFFFu;
            byte[] crcBytes = new byte[4];
            WriteBE(crcBytes, 0, crc);
            s.Write(crcBytes, 0, 4);
        }

        static uint[] s_crcTable;

        static uint Crc(uint crc, byte[] data)
        {
            if (s_crcTable == null)
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }
                s_crcTable = table;
            }
            foreach (byte b in data) crc = s_crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return crc;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = Color.black;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        /// <summary>
        /// Unity follows the camera's rect; these use the whole Screen.
        /// </summary>
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // The first enabled camera on an active object tagged "MainCamera" (or named "Main Camera").
        public static Camera main
        {
            // Unity matches only the MainCamera tag; the name match is this stub's addition.
            get
            {
                foreach (GameObject go in EngineHost.LiveSceneObjects())
                {
                    if (!go.activeInHierarchy || (go.tag != "MainCamera" && go.name != "Main Camera")) continue;
                    Camera cam = go.GetComponent<Camera>();
                    if (!ReferenceEquals(cam, null) && cam.enabled) return cam;
                }
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                System.Collections.Generic.List<Camera> list = new System.Collections.Generic.List<Camera>();
                foreach (Camera c in Object.FindObjectsOfType<Camera>()) if (c.enabled) list.Add(c);
                return list.ToArray();
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = transform.InverseTransformPoint(position);
            p = Vector3.Scale(p, transform.lossyScale);
            float vx, vy;
            if (orthographic)
            {
                vx = p.x / (orthographicSize * aspect) * 0.5f + 0.5f;
                vy = p.y / orthographicSize * 0.5f + 0.5f;
            }
            else
            {
                float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                float z = Math.Abs(p.z) < 1e-6f ? 1e-6f : p.z;
                vx = p.x / (z * t * aspect) * 0.5f + 0.5f;
                vy = p.y / (z * t) * 0.5f + 0.5f;
            }
            return new Vector3(vx, vy, p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float x, y;
            if (orthographic)
            {
                x = (position.x - 0.5f) * 2f * orthographicSize * aspect;
                y = (position.y - 0.5f) * 2f * orthographicSize;
            }
            else
            {
                float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                x = (position.x - 0.5f) * 2f * position.z * t * aspect;
                y = (position.y - 0.5f) * 2f * position.z * t;
            }
            return transform.position + transform.rotation * new Vector3(x, y, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
        }
    }
}
