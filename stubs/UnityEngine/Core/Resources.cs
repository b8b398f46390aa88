// Stand-in for UnityEngine (engine core): Resources loading from the project's Resources folder, ScriptableObject,
// TextAsset, Sprite and ResourceRequest. Prefabs are not written: a GameObject loads as a blank named placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            return so;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        internal TextAsset(byte[] bytes) { m_Bytes = bytes ?? new byte[0]; }

        public string text
        {
            get
            {
                // A UTF-8 byte order mark is not part of the text.
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return System.Text.Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }

        public byte[] bytes => (byte[])m_Bytes.Clone();
        public override string ToString() => text;
    }

    public sealed class Sprite : Object
    {
        Sprite() { }

        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
            => new Sprite { texture = texture, name = texture != null ? texture.name : "" };
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        internal ResourceRequest() { }
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, List<Object>> s_Cache = new Dictionary<string, List<Object>>();
        static readonly string[] s_TextExt = { ".txt", ".json", ".bytes", ".xml", ".csv", ".lua" };
        static readonly string[] s_ImageExt = { ".png", ".jpg", ".jpeg" };

        // $AVATAR_RESOURCES_DIR, else 002_AvatarProject/Resources found walking up from the current or program folder.
        internal static string Root
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("AVATAR_RESOURCES_DIR");
                if (!string.IsNullOrEmpty(env)) return Path.GetFullPath(env);
                foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                    for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                    {
                        string p = Path.Combine(d.FullName, "002_AvatarProject", "Resources");
                        if (Directory.Exists(p)) return p;
                    }
                return Path.Combine(Directory.GetCurrentDirectory(), "002_AvatarProject", "Resources");
            }
        }

        // The file <path>.<ext> under the root, matching names without regard to case as Unity does.
        internal static string FindFile(string root, string path, string[] exts)
        {
            if (string.IsNullOrEmpty(path)) return null;
            path = path.Replace('\\', '/');
            string dir = FindFolder(root, Path.GetDirectoryName(path));
            string last = Path.GetFileName(path);
            if (dir == null || last.Length == 0) return null;
            var files = Directory.GetFiles(dir);
            foreach (var ext in exts)
            {
                string hit = files.FirstOrDefault(f => string.Equals(Path.GetFileName(f), last + ext, StringComparison.OrdinalIgnoreCase));
                if (hit != null) return hit;
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path) => Load(path, typeof(Object));

        internal static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            // One asset per path: a later load of the same path and a fitting type gives the same object.
            string root = Root;
            string key = root + "|" + path.Replace('\\', '/').ToLowerInvariant();
            if (!s_Cache.TryGetValue(key, out var cached)) s_Cache[key] = cached = new List<Object>();
            foreach (var c in cached)
                if (c && systemTypeInstance.IsInstanceOfType(c)) return c;
            Object asset = LoadAsset(root, path, systemTypeInstance);
            if (asset) cached.Add(asset);
            return asset;
        }

        // Also used by the AssetBundle stand-in: a data file of the wanted type at root/path, or a placeholder.
        internal static Object LoadAsset(string root, string path, Type type)
        {
            string name = Path.GetFileName(path.Replace('\\', '/'));
            bool any = type == typeof(Object);
            Object typed = LoadTyped(root, path, type, name);
            if (typed != null) return typed;
            if (any || typeof(Texture2D).IsAssignableFrom(type) || type == typeof(Texture) || type == typeof(Sprite))
            {
                string file = FindFile(root, path, s_ImageExt);
                if (file != null)
                {
                    var tex = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(file) };
                    if (tex.LoadImage(File.ReadAllBytes(file)))
                    {
                        if (type == typeof(Sprite)) return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                        return tex;
                    }
                }
            }
            if (any || type == typeof(TextAsset))
            {
                string file = FindFile(root, path, s_TextExt);
                if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
            {
                string file = FindFile(root, path, new[] { ".json" });
                if (file == null) return null;
                var so = ScriptableObject.CreateInstance(type);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
                so.name = Path.GetFileNameWithoutExtension(file);
                return so;
            }
            if (type == typeof(GameObject))
            {
                var go = new GameObject(name);
                go.MakeAsset();
                return go;
            }
            return null;
        }

        // An asset that names its engine type: <path>.<TypeName>.json (fields filled by JsonUtility) or an empty marker file
        // <path>.<TypeName> (a blank one), for types with a parameterless constructor and Texture2D (4x4, as a bundle's blank
        // texture), e.g. "Skin.Mesh", "face.Texture2D" or "Anim.MyAnimSO.json".
        static Object LoadTyped(string root, string path, Type wanted, string name)
        {
            string parent = Path.GetDirectoryName(path.Replace('\\', '/'));
            string folder = FindFolder(root, parent);
            if (folder == null) return null;
            foreach (var file in Directory.GetFiles(folder))
            {
                string fn = Path.GetFileName(file);
                if (!fn.StartsWith(name + ".", StringComparison.OrdinalIgnoreCase)) continue;
                string rest = fn.Substring(name.Length + 1);
                bool json = rest.EndsWith(".json", StringComparison.OrdinalIgnoreCase);
                string typeName = json ? rest.Substring(0, rest.Length - 5) : rest;
                if (!AssetTypes.Value.TryGetValue(typeName, out Type t) || !wanted.IsAssignableFrom(t) || typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject)) continue;
                if (t != typeof(Texture2D) && t.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) continue;
                var asset = t == typeof(Texture2D) ? new Texture2D(4, 4) : typeof(ScriptableObject).IsAssignableFrom(t) ? ScriptableObject.CreateInstance(t) : (Object)Activator.CreateInstance(t, true);
                if (json) JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
                asset.name = fn.Substring(0, name.Length);
                return asset;
            }
            return null;
        }

        static readonly Lazy<Dictionary<string, Type>> AssetTypes = new Lazy<Dictionary<string, Type>>(() =>
            typeof(Object).Assembly.GetTypes().Where(x => typeof(Object).IsAssignableFrom(x) && !x.IsAbstract && !x.IsGenericTypeDefinition)
                .GroupBy(x => x.Name).ToDictionary(g => g.Key, g => g.First()));

        static string FindFolder(string root, string relative)
        {
            string dir = root;
            if (!Directory.Exists(dir)) return null;
            if (string.IsNullOrEmpty(relative)) return dir;
            foreach (var part in relative.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                dir = Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase));
                if (dir == null) return null;
            }
            return dir;
        }

        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));

        static ResourceRequest LoadAsync(string path, Type type)
        {
            var req = new ResourceRequest { asset = Load(path, type) };
            req.SetDone();
            return req;
        }

        // Assets here are plain managed objects: unloading leaves them to the garbage collector.
        public static void UnloadAsset(Object assetToUnload) { }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.SetDone();
            return op;
        }
    }
}
