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

    public sealed class Texture2D : Texture
    {
        private Color[] _pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color[Math.Max(0, width * height)];
        }

        public Color GetPixel(int x, int y) =>
            _pixels.Length == 0 ? Color.clear : _pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            _pixels[y * width + x] = color;
        }

        public Color[] GetPixels() => (Color[])_pixels.Clone();

        public void SetPixels(Color[] colors) => _pixels = (Color[])colors.Clone();

        /// <summary>
        /// The body is empty, so nothing is uploaded, while Unity's Apply sends the changed pixels
        /// to the GPU.
        /// </summary>
        public void Apply()
        {
        }
    }

    public sealed class Sprite : Object
    {
        [SerializeField] private Texture2D m_Texture;
        [SerializeField] private Rect m_Rect;
        [SerializeField] private Vector2 m_Pivot;

        public Texture2D texture => m_Texture;

        public Rect rect => m_Rect;

        /// <summary>The pivot in pixels from the rect's corner.</summary>
        public Vector2 pivot => m_Pivot;

        /// <summary>A sprite over the texture's rect; the pivot is given as a fraction of the rect.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite
            {
                name = texture != null ? texture.name : "",
                m_Texture = texture,
                m_Rect = rect,
                m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height)
            };
        }
    }

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, int> Ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!Ids.TryGetValue(name, out int id)) Ids[name] = id = Ids.Count + 1;
            return id;
        }

        /// <summary>
        /// Each call makes a new shader with the name asked for, whatever it is, while Unity
        /// returns null for a name it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        [SerializeField] private Shader m_Shader;
        private readonly Dictionary<int, object> _values = new Dictionary<int, object>();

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
        }

        private T Get<T>(int id) => _values.TryGetValue(id, out var v) && v is T t ? t : default;

        public void SetFloat(string name, float value) => _values[Shader.PropertyToID(name)] = value;

        public void SetFloat(int id, float value) => _values[id] = value;

        public void SetColor(int id, Color value) => _values[id] = value;

        public Color GetColor(string name) => Get<Color>(Shader.PropertyToID(name));

        public Color GetColor(int id) => Get<Color>(id);

        public void SetVector(int id, Vector4 value) => _values[id] = value;

        public void SetTexture(string name, Texture value) => _values[Shader.PropertyToID(name)] = value;

        public void SetTexture(int id, Texture value) => _values[id] = value;

    }

    public class Renderer : Component
    {
        [SerializeField] private Material m_Material;
        /// <summary>The renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (m_Material != null && !_ownMaterial)
                {
                    // The copy keeps the shared material's name, while Unity adds " (Instance)" to
                    // the name of its copy.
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
