// Stand-in for Unity's Material, Shader and MaterialPropertyBlock: named property values and keywords; no shading happens.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        private static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();

        static Shader()
        {
            PlayerLoopHooks.Reset += () => s_Shaders.Clear();
        }

        private Shader(string name)
        {
            this.name = name;
        }

        // Any name is found: one shader object per name.
        public static Shader Find(string name)
        {
            Shader shader;
            if (name == null)
            {
                return null;
            }
            // Unity returns null for a shader name it doesn't have. Here an unknown name makes a
            // new shader, which is kept until Reset.
            if (!s_Shaders.TryGetValue(name, out shader) || shader == null)
            {
                shader = new Shader(name);
                s_Shaders[name] = shader;
            }
            return shader;
        }

        // One id per property name, the same for the whole run.
        public static int PropertyToID(string name)
        {
            int id;
            if (!s_Ids.TryGetValue(name, out id))
            {
                id = s_Ids.Count + 1;
                s_Ids[name] = id;
            }
            return id;
        }
    }

    public class Material : Object
    {
        private Dictionary<int, object> m_Values = new Dictionary<int, object>();
        private List<string> m_Keywords = new List<string>();

        public Material(Shader shader)
        {
            name = shader == null ? "" : shader.name;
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

        // A property exists once it holds a value (the host sets a material's starting values).
        public bool HasProperty(string name)
        {
            // Unity answers from the shader's declared properties. Here a property that was never
            // set gives false, and any name that was ever set gives true.
            return m_Values.ContainsKey(Shader.PropertyToID(name));
        }

        public void SetColor(string name, Color value)
        {
            m_Values[Shader.PropertyToID(name)] = value;
        }

        public Color GetColor(string name)
        {
            object value;
            return m_Values.TryGetValue(Shader.PropertyToID(name), out value) && value is Color ? (Color)value : default(Color);
        }

        public void SetFloat(string name, float value)
        {
            m_Values[Shader.PropertyToID(name)] = value;
        }

        public void SetTexture(string name, Texture value)
        {
            m_Values[Shader.PropertyToID(name)] = value;
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            m_Values[Shader.PropertyToID(name + "_ST_Offset")] = value;
        }

        public void EnableKeyword(string keyword)
        {
            if (!m_Keywords.Contains(keyword))
            {
                m_Keywords.Add(keyword);
            }
        }

        public void DisableKeyword(string keyword)
        {
            m_Keywords.Remove(keyword);
        }

        private Texture GetTexture(string name)
        {
            object value;
            return m_Values.TryGetValue(Shader.PropertyToID(name), out value) ? value as Texture : null;
        }

        private Vector2 GetTextureOffset(string name)
        {
            object value;
            return m_Values.TryGetValue(Shader.PropertyToID(name + "_ST_Offset"), out value) ? (Vector2)value : Vector2.zero;
        }

        // A renderer's own copy, with its own values.
        internal Material Copy()
        {
            Material copy = (Material)ShallowCopy();
            copy.m_Values = new Dictionary<int, object>(m_Values);
            copy.m_Keywords = new List<string>(m_Keywords);
            return copy;
        }
    }

    public class MaterialPropertyBlock
    {
        private readonly Dictionary<int, object> m_Values = new Dictionary<int, object>();

        public void SetFloat(int nameID, float value)
        {
            m_Values[nameID] = value;
        }

        public void SetVector(int nameID, Vector4 value)
        {
            m_Values[nameID] = value;
        }

        public void SetColor(int nameID, Color value)
        {
            m_Values[nameID] = value;
        }
    }
}
