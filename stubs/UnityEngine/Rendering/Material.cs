// Stand-in for UnityEngine.Material and Shader: a material keeps the properties and keywords set on it; shaders are named placeholders (nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Property IDs from PropertyToID map back to their names through NameOf, so each int-keyed
    /// Material getter or setter reads and writes the same name-keyed store as its string overload.
    /// </summary>
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> byName = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        static readonly HashSet<string> globalKeywords = new HashSet<string>();

        Shader() { }

        /// <summary>The shader of that name (a placeholder; the same object for the same name).</summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            lock (byName)
            {
                Shader s;
                // Unity's Shader.Find returns null for a name it cannot find. Here any non-null
                // name gives a shader, which is created on the first request and reused
                // afterwards.
                if (!byName.TryGetValue(name, out s) || s == null)
                {
                    s = new Shader();
                    s.name = name;
                    byName[name] = s;
                }
                return s;
            }
        }

        public static int PropertyToID(string name)
        {
            lock (ids)
            {
                int id;
                if (!ids.TryGetValue(name, out id))
                {
                    // IDs here count up from 1 in the order names are first requested, whereas
                    // Unity's IDs follow no such order.
                    id = ids.Count + 1;
                    ids[name] = id;
                    names[id] = name;
                }
                return id;
            }
        }

        internal static string NameOf(int id)
        {
            lock (ids)
            {
                string n;
                return names.TryGetValue(id, out n) ? n : "#" + id;
            }
        }

        public static void EnableKeyword(string keyword) { globalKeywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { globalKeywords.Remove(keyword); }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        readonly HashSet<string> keywords = new HashSet<string>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            if (source == null) return;
            shader = source.shader;
            name = source.name;
            foreach (var kv in source.props) props[kv.Key] = kv.Value;
            foreach (var k in source.keywords) keywords.Add(k);
            renderQueue = source.renderQueue;
            enableInstancing = source.enableInstancing;
        }

        /// <summary>Instantiate gives a material with its own properties.</summary>
        internal override Object CloneObject(Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            var m = new Material(this);
            m.name = name + "(Clone)";
            return m;
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public bool enableInstancing { get; set; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        /// <summary>The stand-in's shaders take every property.</summary>
        public bool HasProperty(string name) { return true; }
        public bool HasProperty(int nameID) { return true; }

        T Get<T>(string name, T fallback)
        {
            object v;
            return props.TryGetValue(name, out v) && v is T ? (T)v : fallback;
        }

        public void SetFloat(string name, float value) { props[name] = value; }
        public void SetFloat(int nameID, float value) { SetFloat(Shader.NameOf(nameID), value); }
        public float GetFloat(string name) { return Get(name, 0f); }
        public float GetFloat(int nameID) { return GetFloat(Shader.NameOf(nameID)); }

        public void SetInt(string name, int value) { props[name] = (float)value; }
        public void SetInt(int nameID, int value) { SetInt(Shader.NameOf(nameID), value); }
        public int GetInt(string name) { return (int)Get(name, 0f); }
        public int GetInt(int nameID) { return GetInt(Shader.NameOf(nameID)); }

        public void SetColor(string name, Color value) { props[name] = value; }
        public void SetColor(int nameID, Color value) { SetColor(Shader.NameOf(nameID), value); }
        public Color GetColor(string name) { return Get(name, new Color(1f, 1f, 1f, 1f)); }
        public Color GetColor(int nameID) { return GetColor(Shader.NameOf(nameID)); }

        public void SetVector(string name, Vector4 value) { props[name] = value; }
        public void SetVector(int nameID, Vector4 value) { SetVector(Shader.NameOf(nameID), value); }

        public void SetTexture(string name, Texture value)
        {
            if (value == null) props.Remove(name);
            else props[name] = value;
        }
        public void SetTexture(int nameID, Texture value) { SetTexture(Shader.NameOf(nameID), value); }
        public Texture GetTexture(string name)
        {
            var t = Get<Texture>(name, null);
            return t == null ? null : t; // a destroyed texture reads as null
        }
        public Texture GetTexture(int nameID) { return GetTexture(Shader.NameOf(nameID)); }

        public void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
    }
}
