// Stand-in for UnityEngine rendering types (Unity engine): Renderer, SpriteRenderer, Sprite, Material, Texture2D, Shader, Display, TextAsset: state holders, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        [SerializeField] private Material m_SharedMaterial;
        // The instanced material is held with the renderer it was made for, so that an instantiated copy makes its own.
        class Instanced { internal Renderer owner; internal Material material; }
        private Instanced instanced;
        // As in Unity, the first read of material gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (instanced == null || !ReferenceEquals(instanced.owner, this))
                {
                    var mat = m_SharedMaterial != null ? new Material(m_SharedMaterial) { name = m_SharedMaterial.name + " (Instance)" } : new Material((Shader)null);
                    instanced = new Instanced { owner = this, material = mat };
                    m_SharedMaterial = mat;
                }
                return instanced.material;
            }
            set { m_SharedMaterial = value; instanced = new Instanced { owner = this, material = value }; }
        }
        public Material sharedMaterial { get => m_SharedMaterial; set { m_SharedMaterial = value; instanced = null; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
    }

    public class Shader : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader; color = source.color;
            textures = new Dictionary<string, Texture>(source.textures);
            textureOffsets = new Dictionary<string, Vector2>(source.textureOffsets);
        }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out var t) ? t : null;
        public void SetTextureOffset(string name, Vector2 value) => textureOffsets[name] = value;
        public Vector2 GetTextureOffset(string name) => textureOffsets.TryGetValue(name, out var v) ? v : Vector2.zero;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }
        /// <summary>
        /// The format, mip chain and linear arguments only record the format: one level of pixels
        /// is kept, with no mip levels as Unity makes.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            this.width = width; this.height = height; format = textureFormat;
            pixels = new Color[width * height];
        }
        public TextureFormat format { get; }
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
        public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        /// <summary>
        /// Apply does nothing here; set pixels are read back at once, with no upload to the
        /// graphics device as in Unity.
        /// </summary>
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Rect rect { get; set; }
        // No physics shape is imported with a stand-in sprite: the shape comes back empty.
        public int GetPhysicsShape(int shapeIdx, List<Vector2> physicsShape)
        {
            physicsShape.Clear();
            return 0;
        }
    }

    public class Display
    {
        /// <summary>
        /// A fixed 1920 by 1080 display, unlike Unity, whose display reports the real screen's
        /// size.
        /// </summary>
        public int systemWidth { get; set; } = 1920;
        public int systemHeight { get; set; } = 1080;
        public int renderingWidth { get; set; } = 1920;
        public int renderingHeight { get; set; } = 1080;
        public static Display main { get; } = new Display();
        public static Display[] displays { get; } = { main };
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() => text;
    }
}
