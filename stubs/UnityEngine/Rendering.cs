// Stand-in for the Unity engine's rendering objects (Shader, Material, textures, Graphics, RenderSettings,
// Font, TextMesh, meshes, sprites and the Renderer family): plain objects that keep what is set
// on them and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FilterMode
    {
        Point,
        Bilinear,
        Trilinear
    }

    public enum RenderTextureFormat
    {
        ARGB32,
        Depth,
        ARGBHalf
    }

    public enum RenderTextureReadWrite
    {
        Default,
        Linear,
        sRGB
    }

    public class Shader : Object
    {
        #region MEMBERS //////////////////////////////////////////////////////////////////////////////
        private static readonly Dictionary<string, int> _ids = new Dictionary<string, int>();
        private static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();
        #endregion

        #region METHODS ///////////////////////////////////////////////////////////////////////////////
        public static int PropertyToID(string name)
        {
            int id;
            if (!_ids.TryGetValue(name, out id))
            {
                id = _ids.Count + 1;
                _ids[name] = id;
            }
            return id;
        }

        public static Shader Find(string name)
        {
            Shader shader;
            // Unity's Shader.Find returns null for a name it cannot find; this stub creates and
            // caches a shader for any name.
            if (!_shaders.TryGetValue(name, out shader))
            {
                shader = new Shader { name = name };
                _shaders[name] = shader;
            }
            return shader;
        }
        #endregion
    }

    public class Material : Object
    {
        #region MEMBERS //////////////////////////////////////////////////////////////////////////////
        private readonly Dictionary<int, object> _properties;

        public Shader shader;

        public Texture mainTexture { get { return Get<Texture>("_MainTex", null); } set { SetTexture("_MainTex", value); } }

        public Vector2 mainTextureOffset
        {
            get { return Get("_MainTex_Offset", Vector2.zero); }
            set { _properties[Shader.PropertyToID("_MainTex_Offset")] = value; }
        }
        #endregion

        #region METHODS ///////////////////////////////////////////////////////////////////////////////
        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : string.Empty;
            _properties = new Dictionary<int, object>();
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            _properties = new Dictionary<int, object>(source._properties);
        }

        private T Get<T>(int id, T defaultValue)
        {
            object value;
            return _properties.TryGetValue(id, out value) && value is T ? (T)value : defaultValue;
        }

        private T Get<T>(string name, T defaultValue)
        {
            return Get(Shader.PropertyToID(name), defaultValue);
        }

        public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
        public void SetColor(int nameID, Color value) { _properties[nameID] = value; }
        public void SetFloat(string name, float value) { _properties[Shader.PropertyToID(name)] = value; }
        public void SetInt(string name, int value) { SetFloat(name, value); }
        public void SetVector(int nameID, Vector4 value) { _properties[nameID] = value; }
        public Vector4 GetVector(int nameID) { return Get(nameID, Vector4.zero); }
        public void SetFloatArray(string name, float[] values) { _properties[Shader.PropertyToID(name)] = (float[])values.Clone(); }
        public float[] GetFloatArray(string name) { float[] values = Get<float[]>(name, null); return values != null ? (float[])values.Clone() : null; }
        public void SetTexture(string name, Texture value) { SetTexture(Shader.PropertyToID(name), value); }
        public void SetTexture(int nameID, Texture value) { _properties[nameID] = value; }
        #endregion
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class RenderTexture : Texture
    {
        #region MEMBERS //////////////////////////////////////////////////////////////////////////////
        public int depth;
        public RenderTextureFormat format;
        public RenderTextureReadWrite readWrite;
        public bool autoGenerateMips = true;
        public bool useMipMap;
        #endregion

        #region METHODS ///////////////////////////////////////////////////////////////////////////////
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.ARGB32,
            RenderTextureReadWrite readWrite = RenderTextureReadWrite.Default)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            this.format = format;
            this.readWrite = readWrite;
        }

        public bool Create()
        {
            // Unlike Unity, nothing is allocated here, and it always returns true.
            return true;
        }
        #endregion
    }

    public static class Graphics
    {
        // The pixels are not computed; the target is created and the material is given the source
        // as its main texture, as the engine does before drawing.
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            if (mat != null)
            {
                mat.mainTexture = source;
            }
            dest.Create();
        }

        public static void Blit(Texture source, RenderTexture dest)
        {
            Blit(source, dest, null);
        }
    }

    public static class RenderSettings
    {
        public static Color ambientSkyColor = Color.black;
    }

    public class Font : Object
    {
        public Material material;

        public Font() : this(string.Empty)
        {
        }

        public Font(string name)
        {
            this.name = name;
            material = new Material(Shader.Find("GUI/Text Shader")) { name = name };
        }
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
        public Font font;
        public float characterSize = 1f;
        public float lineSpacing = 1f;
        public Color color = Color.white;
    }

    public class Mesh : Object
    {
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class Sprite : Object
    {
        #region MEMBERS //////////////////////////////////////////////////////////////////////////////
        public Bounds bounds { get; private set; }
        #endregion

        #region METHODS ///////////////////////////////////////////////////////////////////////////////
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
            Vector3 center = new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0f);
            return new Sprite { bounds = new Bounds(center, size) };
        }
        #endregion
    }

    public class Renderer : Component
    {
        #region MEMBERS //////////////////////////////////////////////////////////////////////////////
        private Material _material;
        private bool _ownMaterial;

        public bool enabled = true;
        #endregion

        #region METHODS ///////////////////////////////////////////////////////////////////////////////
        public Material sharedMaterial
        {
            get { return _material; }
            set
            {
                _material = value;
                _ownMaterial = false;
            }
        }

        // Like the engine, the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!_ownMaterial)
                {
                    _material = _material != null ? new Material(_material) : new Material((Shader)null);
                    _ownMaterial = true;
                }
                return _material;
            }
            set
            {
                _material = value;
                _ownMaterial = true;
            }
        }

        protected virtual Bounds LocalBounds
        {
            get { return new Bounds(Vector3.zero, Vector3.zero); }
        }

        // The world-space box around the renderer's local bounds, with its Transform applied.
        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds;
                Vector3 center = transform.TransformPoint(local.center);
                Vector3 extents = Vector3.zero;
                for (int axis = 0; axis < 3; axis++)
                {
                    Vector3 offset = Vector3.zero;
                    offset[axis] = local.extents[axis];
                    Vector3 world = transform.TransformPoint(local.center + offset) - center;
                    extents += new Vector3(Math.Abs(world.x), Math.Abs(world.y), Math.Abs(world.z));
                }
                return new Bounds(center, extents * 2f);
            }
        }
        #endregion
    }

    /// <summary>
    /// Its bounds keep zero size at the transformed origin, whatever mesh its MeshFilter holds,
    /// whereas Unity takes a MeshRenderer's bounds from that mesh.
    /// </summary>
    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        protected override Bounds LocalBounds
        {
            get { return sprite != null ? sprite.bounds : base.LocalBounds; }
        }
    }

    public class LineRenderer : Renderer
    {
        #region MEMBERS //////////////////////////////////////////////////////////////////////////////
        private Vector3[] _positions = { Vector3.zero, Vector3.forward };

        public float startWidth = 1f;
        public float endWidth = 1f;
        #endregion

        #region METHODS ///////////////////////////////////////////////////////////////////////////////
        public int positionCount
        {
            get { return _positions.Length; }
            set { Array.Resize(ref _positions, Math.Max(0, value)); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= _positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            _positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return index >= 0 && index < _positions.Length ? _positions[index] : Vector3.zero;
        }
        #endregion
    }
}
