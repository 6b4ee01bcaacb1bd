// Stand-in for UnityEngine.Material and Shader: named properties held in memory, no drawing.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        internal static readonly Dictionary<string, object> s_Globals = new Dictionary<string, object>();

        private Shader(string name)
        {
            this.name = name;
        }

        private Shader()
            : this("")
        {
        }

        /// <summary>
        /// Always true in this stub, unlike Unity, which returns false when the shader cannot run
        /// on the current hardware.
        /// </summary>
        public bool isSupported { get { return true; } }
        public int maximumLOD { get; set; }

        // Every shader name is known (there is no shader code here); the same name gives the same shader.
        public static Shader Find(string name)
        {
            // Unlike Unity, where Find returns null for a shader name it does not know, any
            // non-null name here gives a shader.
            if (name == null) return null;
            Shader shader;
            if (!s_Shaders.TryGetValue(name, out shader) || shader == null)
            {
                shader = new Shader(name);
                s_Shaders[name] = shader;
            }
            return shader;
        }

        public static int PropertyToID(string name)
        {
            return name == null ? 0 : name.GetHashCode();
        }

        public static void SetGlobalFloat(string propertyName, float value) { s_Globals[propertyName] = value; }
        public static void SetGlobalColor(string propertyName, Color value) { s_Globals[propertyName] = value; }
        public static void SetGlobalVector(string propertyName, Vector4 value) { s_Globals[propertyName] = value; }
        public static void SetGlobalTexture(string propertyName, Texture value) { s_Globals[propertyName] = value; }
        public static void SetGlobalMatrix(string propertyName, Matrix4x4 value) { s_Globals[propertyName] = value; }
    }

    public partial class Material : Object
    {
        private readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();
        private readonly HashSet<string> m_Keywords = new HashSet<string>();
        private Shader m_Shader;
        private int m_RenderQueue = -1;

        // The renderer this material is the instance of (set by Renderer.material), else null.
        internal Renderer m_InstanceOwner;

        private Material()
            : this(Shader.Find("Diffuse"))
        {
        }

        public Material(Shader shader)
        {
            m_Shader = shader;
            name = "";
        }

        public Material(Material source)
        {
            m_Shader = source.m_Shader;
            name = source.name;
            m_RenderQueue = source.m_RenderQueue;
            CopyPropertiesFromMaterial(source);
        }

        public Material(string contents)
        {
            // The contents argument is ignored and a shader named "Diffuse" is used, whereas Unity
            // builds the material's shader from this text.
            m_Shader = Shader.Find("Diffuse");
            name = "";
        }

        // Instantiate(material) gives a material with its own properties.
        internal override Object CloneAsset()
        {
            return new Material(this);
        }

        public Shader shader
        {
            get { return m_Shader; }
            set { m_Shader = value; }
        }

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

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset("_MainTex"); }
            set { SetTextureOffset("_MainTex", value); }
        }

        public Vector2 mainTextureScale
        {
            get { return GetTextureScale("_MainTex"); }
            set { SetTextureScale("_MainTex", value); }
        }

        public int renderQueue
        {
            // When no queue is set, 2000 is returned whatever the shader, while Unity then uses
            // the shader's own queue.
            get { return m_RenderQueue < 0 ? 2000 : m_RenderQueue; }
            set { m_RenderQueue = value; }
        }

        public string[] shaderKeywords
        {
            get { return new List<string>(m_Keywords).ToArray(); }
            set
            {
                m_Keywords.Clear();
                if (value != null) m_Keywords.UnionWith(value);
            }
        }

        /// <summary>
        /// Fixed at 1 in this stub, unlike Unity, which returns the number of passes in the shader.
        /// </summary>
        public int passCount { get { return 1; } }

        private T Get<T>(string key, T fallback)
        {
            object value;
            if (key != null && m_Properties.TryGetValue(key, out value) && value is T) return (T)value;
            return fallback;
        }

        // The shader stand-in has every property.
        public bool HasProperty(string propertyName) { return true; }

        public void SetFloat(string propertyName, float value) { m_Properties[propertyName] = value; }
        public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
        public void SetInt(string propertyName, int value) { m_Properties[propertyName] = (float)value; }
        public int GetInt(string propertyName) { return (int)Get(propertyName, 0f); }
        public void SetColor(string propertyName, Color value) { m_Properties[propertyName] = value; }
        public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
        public void SetVector(string propertyName, Vector4 value) { m_Properties[propertyName] = value; }
        public Vector4 GetVector(string propertyName) { return Get(propertyName, Vector4.zero); }
        public void SetMatrix(string propertyName, Matrix4x4 value) { m_Properties[propertyName] = value; }
        public Matrix4x4 GetMatrix(string propertyName) { return Get(propertyName, Matrix4x4.identity); }
        public void SetTexture(string propertyName, Texture value) { m_Properties[propertyName] = value; }
        public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
        public void SetTextureOffset(string propertyName, Vector2 offset) { m_Properties[propertyName + "_ST.offset"] = offset; }
        public Vector2 GetTextureOffset(string propertyName) { return Get(propertyName + "_ST.offset", Vector2.zero); }
        public void SetTextureScale(string propertyName, Vector2 scale) { m_Properties[propertyName + "_ST.scale"] = scale; }
        public Vector2 GetTextureScale(string propertyName) { return Get(propertyName + "_ST.scale", Vector2.one); }

        public void EnableKeyword(string keyword) { m_Keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return m_Keywords.Contains(keyword); }

        /// <summary>
        /// SetPass does nothing and always succeeds here, whereas Unity activates the pass for
        /// immediate GL drawing.
        /// </summary>
        public bool SetPass(int pass) { return true; }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            foreach (KeyValuePair<string, object> pair in mat.m_Properties)
            {
                m_Properties[pair.Key] = pair.Value;
            }
            m_Keywords.UnionWith(mat.m_Keywords);
        }

        public void Lerp(Material start, Material end, float t)
        {
            foreach (KeyValuePair<string, object> pair in end.m_Properties)
            {
                object a;
                start.m_Properties.TryGetValue(pair.Key, out a);
                if (pair.Value is float && a is float) m_Properties[pair.Key] = Mathf.Lerp((float)a, (float)pair.Value, t);
                else if (pair.Value is Color && a is Color) m_Properties[pair.Key] = Color.Lerp((Color)a, (Color)pair.Value, t);
                else m_Properties[pair.Key] = t < 0.5f && a != null ? a : pair.Value;
            }
        }
    }
}
