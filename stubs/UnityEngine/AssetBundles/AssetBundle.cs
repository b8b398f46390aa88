// Stand-in for UnityEngine.AssetBundle, AssetBundleCreateRequest, AssetBundleRequest and AssetBundleManifest: a bundle is a plain UTF-8 file listing its assets by name and type (format in /tmp/team/formats.md, "AssetBundle stand-in"); loading an asset gives a blank placeholder of that type, or a config ScriptableObject filled from JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        /// <summary>First line of every stand-in bundle file.</summary>
        public const string Magic = "#AvatarBundle";

        sealed class Entry
        {
            public string Name;
            public string TypeName;
            public string Data;
            public Object Loaded;
        }

        static readonly Dictionary<string, AssetBundle> loadedFiles = new Dictionary<string, AssetBundle>(StringComparer.Ordinal);
        static readonly List<AssetBundle> live = new List<AssetBundle>();

        readonly List<Entry> entries = new List<Entry>();
        string filePath;
        bool unloaded;

        AssetBundle() { }

        // ---- loading the bundle ----

        public static AssetBundle LoadFromFile(string path)
        {
            return LoadFromFile(path, 0, 0);
        }

        public static AssetBundle LoadFromFile(string path, uint crc) { return LoadFromFile(path, crc, 0); }

        /// <summary>
        /// crc and offset are ignored here, so the whole file is read and no checksum is checked.
        /// Unity rejects a bundle whose CRC does not match a non-zero crc, and starts reading the
        /// file at offset.
        /// </summary>
        public static AssetBundle LoadFromFile(string path, uint crc, ulong offset)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            string full = Path.GetFullPath(path);
            if (loadedFiles.ContainsKey(full))
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            var ab = Parse(File.ReadAllBytes(path), Path.GetFileName(path));
            if (ab == null)
            {
                Debug.LogError("Failed to read data for the AssetBundle '" + path + "'.");
                return null;
            }
            ab.filePath = full;
            loadedFiles[full] = ab;
            return ab;
        }

        public static AssetBundle LoadFromMemory(byte[] binary) { return LoadFromMemory(binary, 0); }

        /// <summary>
        /// crc is ignored here, whereas Unity checks the data against it when it is non-zero.
        /// </summary>
        public static AssetBundle LoadFromMemory(byte[] binary, uint crc)
        {
            var ab = binary == null ? null : Parse(binary, "memory");
            if (ab == null) Debug.LogError("Failed to decompress data for the AssetBundle 'Memory'.");
            return ab;
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            // The load runs synchronously, so the request is already complete when it is returned.
            // In Unity the bundle loads in the background and isDone becomes true in a later
            // frame.
            return new AssetBundleCreateRequest(LoadFromFile(path));
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path, uint crc) { return LoadFromFileAsync(path); }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            return new AssetBundleCreateRequest(LoadFromMemory(binary));
        }

        static AssetBundle Parse(byte[] bytes, string bundleName)
        {
            string text;
            try { text = new UTF8Encoding(false, true).GetString(bytes); }
            catch (DecoderFallbackException) { return null; }
            if (text.Length > 0 && text[0] == '\uFEFF') text = text.Substring(1);
            var lines = text.Replace("\r\n", "\n").Split('\n');
            if (lines.Length == 0 || !lines[0].StartsWith(Magic, StringComparison.Ordinal)) return null;
            var ab = new AssetBundle();
            ab.name = bundleName;
            for (int i = 1; i < lines.Length; i++)
            {
                string line = lines[i];
                if (line.Length == 0 || line[0] == '#') continue;
                var cols = line.Split(new[] { '\t' }, 3);
                if (cols.Length < 2) continue;
                ab.entries.Add(new Entry { Name = cols[0], TypeName = cols[1], Data = cols.Length > 2 ? cols[2] : null });
            }
            live.Add(ab);
            return ab;
        }

        // ---- assets ----

        public string[] GetAllAssetNames()
        {
            return entries.Where(e => e.TypeName != SceneType).Select(e => e.Name.ToLowerInvariant()).ToArray();
        }

        public bool Contains(string name) { return Find(name, typeof(Object)) != null; }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

        public Object LoadAsset(string name, Type type)
        {
            if (unloaded || name == null) return null;
            var e = Find(name, type);
            return e == null ? null : Materialise(e);
        }

        public Object[] LoadAllAssets() { return LoadAllAssets(typeof(Object)); }

        public T[] LoadAllAssets<T>() where T : Object { return LoadAllAssets(typeof(T)).Cast<T>().ToArray(); }

        public Object[] LoadAllAssets(Type type)
        {
            if (unloaded) return new Object[0];
            var list = new List<Object>();
            foreach (var e in entries)
            {
                Type t = e.TypeName == SceneType ? null : ResolveType(e.TypeName);
                if (t == null || !type.IsAssignableFrom(t)) continue;
                var o = Materialise(e);
                if (o != null) list.Add(o);
            }
            return list.ToArray();
        }

        public AssetBundleRequest LoadAssetAsync(string name) { return new AssetBundleRequest(LoadAsset(name), null); }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return new AssetBundleRequest(LoadAsset(name, typeof(T)), null); }

        public AssetBundleRequest LoadAssetAsync(string name, Type type) { return new AssetBundleRequest(LoadAsset(name, type), null); }

        public AssetBundleRequest LoadAllAssetsAsync() { var all = LoadAllAssets(); return new AssetBundleRequest(all.FirstOrDefault(), all); }

        public AssetBundleRequest LoadAllAssetsAsync<T>() where T : Object { var all = LoadAllAssets(typeof(T)); return new AssetBundleRequest(all.FirstOrDefault(), all); }

        /// <summary>Frees the bundle; with true, also destroys every asset loaded from it.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloaded) return;
            unloaded = true;
            live.Remove(this);
            if (filePath != null) loadedFiles.Remove(filePath);
            if (unloadAllLoadedObjects)
                foreach (var e in entries)
                    if (e.Loaded != null)
                    {
                        Object.DestroyImmediate(e.Loaded);
                        e.Loaded = null;
                    }
        }

        public static void UnloadAllAssetBundles(bool unloadAllObjects)
        {
            // Only bundles loaded from a file are in loadedFiles, so bundles from LoadFromMemory
            // stay loaded. Unity's UnloadAllAssetBundles unloads every loaded bundle.
            foreach (var ab in loadedFiles.Values.ToList()) ab.Unload(unloadAllObjects);
        }

        Entry Find(string name, Type type)
        {
            Entry loose = null;
            foreach (var e in entries)
            {
                Type t = e.TypeName == SceneType ? null : ResolveType(e.TypeName);
                if (t == null || !type.IsAssignableFrom(t)) continue;
                if (e.Name == name) return e;
                if (loose == null && (string.Equals(e.Name, name, StringComparison.OrdinalIgnoreCase) ||
                                      string.Equals(Path.GetFileNameWithoutExtension(e.Name), name, StringComparison.OrdinalIgnoreCase)))
                    loose = e;
            }
            return loose;
        }

        // ---- scenes ----

        /// <summary>Type column of a scene held by a bundle (Unity's streamed-scene bundles).</summary>
        internal const string SceneType = "Scene";

        /// <summary>
        /// Builds, in the scene being loaded, the objects of a scene of that name held by a loaded bundle:
        /// data "objects=Path/To/Obj[:Comp+Comp],…". Null if no loaded bundle holds it.
        /// </summary>
        internal static List<GameObject> BuildScene(string sceneName)
        {
            Entry scene = null;
            foreach (var ab in live)
                foreach (var e in ab.entries)
                    if (e.TypeName == SceneType && (e.Name == sceneName || Path.GetFileNameWithoutExtension(e.Name) == sceneName))
                        scene = e;
            if (scene == null) return null;
            var roots = new List<GameObject>();
            string objects = Prop(scene.Data, "objects");
            if (string.IsNullOrEmpty(objects)) return roots;
            foreach (var item in objects.Split(','))
            {
                var parts = item.Trim().Split(':');
                Transform parent = null;
                GameObject go = null;
                foreach (var part in parts[0].Split('/'))
                {
                    if (part.Length == 0) continue;
                    Transform next = parent == null ? roots.Find(r => r.name == part)?.transform : parent.Find(part);
                    if (next == null)
                    {
                        var made = new GameObject(part);
                        if (parent == null) roots.Add(made);
                        else made.transform.SetParent(parent, false);
                        next = made.transform;
                    }
                    parent = next;
                    go = next.gameObject;
                }
                if (go != null && parts.Length > 1) AddComponents(go, parts[1].Split('+'));
            }
            return roots;
        }

        /// <summary>Adds the components named (short or full type names) that the object lacks; a renderer carries its material, a blank one.</summary>
        static void AddComponents(GameObject go, string[] typeNames)
        {
            foreach (var cn in typeNames)
            {
                Type ct = ResolveType(cn.Trim());
                if (ct != null && typeof(Component).IsAssignableFrom(ct) && go.GetComponent(ct) == null && go.AddComponent(ct) is Renderer r)
                    r.sharedMaterial = new Material(Shader.Find("Standard"));
            }
        }

        // ---- placeholders ----

        Object Materialise(Entry e)
        {
            if (e.Loaded != null) return e.Loaded;
            Type t = ResolveType(e.TypeName);
            if (t == null) return null;
            string shortName = Path.GetFileNameWithoutExtension(e.Name);
            Object o = MakePlaceholder(t, shortName, e.Data);
            if (o != null)
            {
                o.name = shortName;
                e.Loaded = o;
            }
            return o;
        }

        /// <summary>A data column: text:&lt;escaped&gt;, base64:&lt;...&gt;, res:&lt;path under 002_AvatarProject/Resources&gt;, or key:value pairs.</summary>
        internal static byte[] DataBytes(string data)
        {
            if (data == null) return null;
            if (data.StartsWith("text:", StringComparison.Ordinal)) return Encoding.UTF8.GetBytes(Unescape(data.Substring(5)));
            if (data.StartsWith("base64:", StringComparison.Ordinal)) return Convert.FromBase64String(data.Substring(7));
            if (data.StartsWith("res:", StringComparison.Ordinal))
            {
                string p = ResourcesFile(data.Substring(4));
                return p == null ? null : File.ReadAllBytes(p);
            }
            return null;
        }

        static string DataText(string data)
        {
            var b = DataBytes(data);
            if (b == null) return null;
            string s = Encoding.UTF8.GetString(b);
            return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
        }

        /// <summary>Value of "key=v" in a ';'-separated property list (e.g. "length=2;size=64x64").</summary>
        static string Prop(string data, string key)
        {
            if (data == null || data.StartsWith("text:") || data.StartsWith("base64:") || data.StartsWith("res:")) return null;
            foreach (var part in data.Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0 && part.Substring(0, eq).Trim() == key) return part.Substring(eq + 1).Trim();
            }
            return null;
        }

        static string Unescape(string s)
        {
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 'n' ? '\n' : n == 't' ? '\t' : n == 'r' ? '\r' : n);
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }

        static Object MakePlaceholder(Type t, string name, string data)
        {
            if (t == typeof(GameObject))
            {
                var go = new GameObject(name);
                go.MakeAsset(); // a prefab: outside the scene until instantiated
                string comps = Prop(data, "components");
                if (!string.IsNullOrEmpty(comps)) AddComponents(go, comps.Split(','));
                string kids = Prop(data, "children");
                if (!string.IsNullOrEmpty(kids))
                    foreach (var item in kids.Split(','))
                    {
                        var parts = item.Trim().Split(':');
                        Transform parent = go.transform;
                        foreach (var part in parts[0].Split('/'))
                        {
                            if (part.Length == 0) continue;
                            Transform next = parent.Find(part);
                            if (next == null)
                            {
                                var child = new GameObject(part);
                                child.MakeAsset();
                                next = child.transform;
                                next.SetParent(parent, false);
                            }
                            parent = next;
                        }
                        if (parts.Length > 1) AddComponents(parent.gameObject, parts[1].Split('+'));
                    }
                return go;
            }
            if (t == typeof(TextAsset))
                return new TextAsset(DataBytes(data) ?? new byte[0]);
            if (t == typeof(Texture2D) || t == typeof(Texture))
                return BlankTexture(data);
            if (t == typeof(Sprite))
            {
                var tex = BlankTexture(data);
                return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            }
            if (t == typeof(AnimationClip))
            {
                var clip = new AnimationClip();
                float len;
                if (float.TryParse(Prop(data, "length"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out len))
                    clip.SetLength(len);
                return clip;
            }
            if (t == typeof(AudioClip))
            {
                float len;
                if (!float.TryParse(Prop(data, "length"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out len)) len = 1f;
                return AudioClip.Create(name, Math.Max(1, (int)(len * 44100)), 1, 44100, false);
            }
            if (t == typeof(Material))
                return new Material(Shader.Find(Prop(data, "shader") ?? "Standard"));
            if (t == typeof(Shader))
                return Shader.Find(name);
            if (typeof(RuntimeAnimatorController).IsAssignableFrom(t))
            {
                var ctrl = (RuntimeAnimatorController)Activator.CreateInstance(t);
                string clips = Prop(data, "clips");
                if (!string.IsNullOrEmpty(clips))
                    ctrl.SetClips(clips.Split(',').Select(c =>
                    {
                        var ac = new AnimationClip();
                        ac.name = c.Trim();
                        return ac;
                    }).ToArray());
                return ctrl;
            }
            if (t == typeof(AssetBundleManifest))
                return new AssetBundleManifest(DataText(data) ?? "");
            if (typeof(ScriptableObject).IsAssignableFrom(t))
            {
                var so = ScriptableObject.CreateInstance(t);
                string json = DataText(data);
                if (!string.IsNullOrEmpty(json)) JsonUtility.FromJsonOverwrite(json, so);
                return so;
            }
            if (typeof(Component).IsAssignableFrom(t))
                return null; // bundles list prefabs as GameObject
            if (typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null) != null)
                return (Object)Activator.CreateInstance(t, true);
            return null;
        }

        static Texture2D BlankTexture(string data)
        {
            var png = data != null && (data.StartsWith("base64:") || data.StartsWith("res:")) ? DataBytes(data) : null;
            if (png != null)
            {
                var img = new Texture2D(2, 2);
                img.LoadImage(png);
                return img;
            }
            int w = 4, h = 4;
            string size = Prop(data, "size");
            if (size != null)
            {
                var p = size.Split('x');
                if (p.Length == 2) { int.TryParse(p[0], out w); int.TryParse(p[1], out h); }
            }
            return new Texture2D(Math.Max(1, w), Math.Max(1, h));
        }

        // ---- helpers ----

        static Dictionary<string, Type> typeMap;

        /// <summary>A type named in a bundle line: full name, or short name (UnityEngine first).</summary>
        internal static Type ResolveType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (typeMap == null)
            {
                var map = new Dictionary<string, Type>(StringComparer.Ordinal);
                Type[] all;
                try { all = typeof(AssetBundle).Assembly.GetTypes(); }
                catch (ReflectionTypeLoadException ex) { all = ex.Types.Where(x => x != null).ToArray(); }
                foreach (var t in all)
                {
                    if (!typeof(Object).IsAssignableFrom(t) || t.IsGenericTypeDefinition) continue;
                    map[t.FullName] = t;
                    Type prev;
                    if (!map.TryGetValue(t.Name, out prev) || (t.Namespace == "UnityEngine" && prev.Namespace != "UnityEngine"))
                        map[t.Name] = t;
                }
                typeMap = map;
            }
            Type r;
            return typeMap.TryGetValue(name, out r) ? r : null;
        }

        /// <summary>A file under 002_AvatarProject/Resources (env AVATAR_RESOURCES_DIR, or found walking up from the current directory).</summary>
        internal static string ResourcesFile(string relative)
        {
            string root = Environment.GetEnvironmentVariable("AVATAR_RESOURCES_DIR");
            if (string.IsNullOrEmpty(root))
            {
                foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                {
                    var dir = new DirectoryInfo(start);
                    while (dir != null && root == null)
                    {
                        string cand = Path.Combine(dir.FullName, "002_AvatarProject", "Resources");
                        if (Directory.Exists(cand)) root = cand;
                        dir = dir.Parent;
                    }
                    if (root != null) break;
                }
            }
            if (root == null) return null;
            string p = Path.Combine(root, relative);
            return File.Exists(p) ? p : null;
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        readonly AssetBundle bundle;

        internal AssetBundleCreateRequest(AssetBundle bundle)
        {
            this.bundle = bundle;
            SetDone();
        }

        public AssetBundle assetBundle { get { return bundle; } }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        readonly Object one;
        readonly Object[] all;

        internal AssetBundleRequest(Object asset, Object[] allAssets)
        {
            one = asset;
            all = allAssets ?? (asset == null ? new Object[0] : new[] { asset });
            // The request is finished on construction, so asset and allAssets can be read at once.
            // In Unity an asset load request completes in a later frame.
            SetDone();
        }

        public Object asset { get { return one; } }
        public Object[] allAssets { get { return all; } }
    }

    /// <summary>The bundle table: one "bundle:dep;dep" line per bundle (the data of an AssetBundleManifest line).</summary>
    public class AssetBundleManifest : Object
    {
        readonly Dictionary<string, string[]> deps = new Dictionary<string, string[]>();

        internal AssetBundleManifest(string table)
        {
            foreach (var raw in table.Replace("\r\n", "\n").Split('\n'))
            {
                var line = raw.Trim();
                if (line.Length == 0) continue;
                int c = line.IndexOf(':');
                string key = c < 0 ? line : line.Substring(0, c);
                string[] d = c < 0 ? new string[0] : line.Substring(c + 1).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                deps[key] = d;
            }
        }

        public string[] GetAllAssetBundles() { return deps.Keys.ToArray(); }

        public string[] GetAllDependencies(string assetBundleName)
        {
            var result = new List<string>();
            var stack = new Stack<string>();
            stack.Push(assetBundleName);
            while (stack.Count > 0)
            {
                string[] d;
                if (!deps.TryGetValue(stack.Pop(), out d)) continue;
                foreach (var x in d)
                    if (!result.Contains(x) && x != assetBundleName)
                    {
                        result.Add(x);
                        stack.Push(x);
                    }
            }
            return result.ToArray();
        }

        public string[] GetDirectDependencies(string assetBundleName)
        {
            string[] d;
            return deps.TryGetValue(assetBundleName, out d) ? (string[])d.Clone() : new string[0];
        }
    }
}
