// Stand-in for Unity's textures, sprites, shaders, materials and renderers: they keep their values; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        [SerializeField] private int m_Width;
        [SerializeField] private int m_Height;

        public virtual int width
        {
            get => m_Width;
            set => m_Width = value;
        }

        public virtual int height
        {
            get => m_Height;
            set => m_Height = value;
        }

        public int anisoLevel { get; set; } = 1;
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public sealed class Texture2D : Texture
    {
        private Color[] _pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color[Math.Max(0, width * height)];
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height)
        {
        }

        public Color GetPixel(int x, int y) =>
            _pixels.Length == 0 ? Color.clear : _pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            _pixels[y * width + x] = color;
        }

        public Color[] GetPixels() => (Color[])_pixels.Clone();

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var result = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
            for (int i = 0; i < blockWidth; i++)
                result[j * blockWidth + i] = GetPixel(x + i, y + j);
            return result;
        }

        public void SetPixels(Color[] colors) => _pixels = (Color[])colors.Clone();

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
            for (int i = 0; i < blockWidth; i++)
                SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }

        public void Apply()
        {
        }
    }

    public sealed class Sprite : Object
    {
        [SerializeField] private Texture2D m_Texture;
        [SerializeField] private Rect m_Rect;
        [SerializeField] private Vector2 m_Pivot;
        [SerializeField] private float m_PixelsPerUnit = 100f;

        public Texture2D texture => m_Texture;

        public Rect rect => m_Rect;

        /// <summary>The pivot in pixels from the rect's corner.</summary>
        public Vector2 pivot => m_Pivot;

        public float pixelsPerUnit => m_PixelsPerUnit;

        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit, 0));

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);

        /// <summary>A sprite over the texture's rect; the pivot is given as a fraction of the rect.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite
            {
                name = texture != null ? texture.name : "",
                m_Texture = texture,
                m_Rect = rect,
                m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                m_PixelsPerUnit = pixelsPerUnit
            };
        }
    }

    [Serializable]
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 extents => size * 0.5f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
    }

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, int> Ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!Ids.TryGetValue(name, out int id)) Ids[name] = id = Ids.Count + 1;
            return id;
        }

        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        [SerializeField] private Shader m_Shader;
        private readonly Dictionary<int, object> _values = new Dictionary<int, object>();
        private readonly HashSet<string> _keywords = new HashSet<string>();

        public Material(Shader shader)
        {
            m_Shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            m_Shader = source.m_Shader;
            name = source.name;
            foreach (var pair in source._values) _values[pair.Key] = pair.Value;
            _keywords.UnionWith(source._keywords);
        }

        public Shader shader
        {
            get => m_Shader;
            set => m_Shader = value;
        }

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        public Texture mainTexture
        {
            get => GetTexture("_MainTex");
            set => SetTexture("_MainTex", value);
        }

        private T Get<T>(int id) => _values.TryGetValue(id, out var v) && v is T t ? t : default;

        public void SetFloat(string name, float value) => _values[Shader.PropertyToID(name)] = value;

        public void SetFloat(int id, float value) => _values[id] = value;

        public float GetFloat(string name) => Get<float>(Shader.PropertyToID(name));

        public float GetFloat(int id) => Get<float>(id);

        public void SetInt(string name, int value) => SetFloat(name, value);

        public void SetInt(int id, int value) => SetFloat(id, value);

        public void SetColor(string name, Color value) => _values[Shader.PropertyToID(name)] = value;

        public void SetColor(int id, Color value) => _values[id] = value;

        public Color GetColor(string name) => Get<Color>(Shader.PropertyToID(name));

        public Color GetColor(int id) => Get<Color>(id);

        public void SetVector(string name, Vector4 value) => _values[Shader.PropertyToID(name)] = value;

        public void SetVector(int id, Vector4 value) => _values[id] = value;

        public void SetTexture(string name, Texture value) => _values[Shader.PropertyToID(name)] = value;

        public void SetTexture(int id, Texture value) => _values[id] = value;

        public Texture GetTexture(string name) => Get<Texture>(Shader.PropertyToID(name));

        public Texture GetTexture(int id) => Get<Texture>(id);

        public bool HasProperty(string name) => _values.ContainsKey(Shader.PropertyToID(name));

        public bool HasProperty(int id) => _values.ContainsKey(id);

    }

    public class Renderer : Component
    {
        [SerializeField] private Material m_Material;
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }

        /// <summary>The renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (m_Material != null && !_ownMaterial)
                {
                    m_Material = new Material(m_Material);
                    _ownMaterial = true;
                }
                return m_Material;
            }
            set
            {
                m_Material = value;
                _ownMaterial = false;
            }
        }

        [NonSerialized] private bool _ownMaterial;

        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }

        public Color color
        {
            get => m_Color;
            set => m_Color = value;
        }

    }
}
