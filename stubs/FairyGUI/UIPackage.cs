// Stand-in for FairyGUI (UIPackage, UIObjectFactory): packages are the view files shipped with the code,
// 002_AvatarProject/Resources/UI/<PackageName>.json, found like Resources.Load (format in the team's formats.md), read with System.Text.Json.
// CreateObject builds a component's children, controllers and transitions from its entry. A child or component not
// in the view is missing, as in FairyGUI (GetChild returns null, CreateObject returns null).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace FairyGUI
{
    public class UIPackage
    {
        public delegate void CreateObjectCallback(GObject result);

        static readonly Dictionary<string, UIPackage> _byName = new Dictionary<string, UIPackage>();
        static readonly Dictionary<string, UIPackage> _byId = new Dictionary<string, UIPackage>();

        internal string _name;
        internal string _id;
        readonly Dictionary<string, JsonElement> _components = new Dictionary<string, JsonElement>();
        readonly Dictionary<string, string> _nameById = new Dictionary<string, string>();
        JsonDocument _doc;

        /// <summary>
        /// Adds the package read from Resources/UI/&lt;name&gt;.json; adding it again returns the loaded one.
        /// </summary>
        public static UIPackage AddPackage(string assetPath)
        {
            // Only the last path segment of assetPath is used, so a folder prefix is ignored and
            // two paths ending in the same name give the same package. FairyGUI itself loads from
            // the given path.
            string name = Path.GetFileName(assetPath ?? string.Empty);
            UIPackage pkg;
            if (_byName.TryGetValue(name, out pkg))
                return pkg;
            string file = ViewFile(name);
            if (file == null)
                throw new Exception("FairyGUI: Cannot load ui package in '" + assetPath + "' (no view file UI/" + name + ".json under 002_AvatarProject/Resources)");
            pkg = Load(name, File.ReadAllText(file));
            return pkg;
        }

        /// <summary>
        /// Adds the package a downloaded bundle holds: its views are the view file named after the bundle.
        /// </summary>
        public static UIPackage AddPackage(AssetBundle bundle)
        {
            // Nothing inside the bundle is read; only its name picks the view file. FairyGUI reads
            // the package description and assets from the bundle itself.
            string name = Path.GetFileNameWithoutExtension(bundle.name ?? string.Empty);
            return AddPackage(name);
        }

        public static void RemovePackage(string packageIdOrName)
        {
            UIPackage pkg;
            if (!_byName.TryGetValue(packageIdOrName ?? string.Empty, out pkg) && !_byId.TryGetValue(packageIdOrName ?? string.Empty, out pkg))
                throw new Exception("FairyGUI: invalid package name/id: " + packageIdOrName);
            // Only the lookups are dropped and the parsed view freed; FairyGUI's RemovePackage
            // also unloads the package's assets.
            _byName.Remove(pkg._name);
            if (pkg._id != null)
                _byId.Remove(pkg._id);
            pkg._doc.Dispose();
        }

        /// <summary>
        /// Builds the component resName of package pkgName; null (with a warning) when the package is not
        /// added or has no such component.
        /// </summary>
        public static GObject CreateObject(string pkgName, string resName)
        {
            UIPackage pkg;
            if (!_byName.TryGetValue(pkgName ?? string.Empty, out pkg))
            {
                Debug.LogWarning("FairyGUI: package not found - " + pkgName);
                return null;
            }
            return pkg.Build(resName, null);
        }

        /// <summary>
        /// Builds the component over the next frame(s) and hands it to the callback.
        /// </summary>
        public static void CreateObjectAsync(string pkgName, string resName, CreateObjectCallback callback)
        {
            TimerCallback later = null;
            later = param =>
            {
                GObject obj = CreateObject(pkgName, resName);
                if (callback != null)
                    callback(obj);
            };
            // The whole component is built at once in a single timer call on a later frame.
            // FairyGUI spreads an async build over several frames.
            Timers.inst.Add(0, 1, later);
        }

        // ------------------------------------------------------------------------------------------ urls

        /// <summary>
        /// "ui://Package/Item" for an item url given by name ("ui://Package/Item", "//Package/Item") or by id
        /// ("ui://" + package id + item id); null when it names no loaded item.
        /// </summary>
        internal static string NormalizeURL(string url)
        {
            string pkgName, resName;
            if (!ResolveURL(url, out pkgName, out resName))
                return null;
            return "ui://" + pkgName + "/" + resName;
        }

        static bool ResolveURL(string url, out string pkgName, out string resName)
        {
            pkgName = resName = null;
            // As FairyGUI does, the url is read from its "//", so "//Package/Item" names the item too.
            int at = string.IsNullOrEmpty(url) ? -1 : url.IndexOf("//");
            if (at == -1)
                return false;
            int pos = url.IndexOf('/', at + 2);
            if (pos != -1)
            {
                pkgName = url.Substring(at + 2, pos - at - 2);
                resName = url.Substring(pos + 1);
                return true;
            }
            if (url.Length <= 13)
                return false;
            UIPackage pkg;
            if (!_byId.TryGetValue(url.Substring(5, 8), out pkg))
                return false;
            string itemName;
            if (!pkg._nameById.TryGetValue(url.Substring(13), out itemName))
                return false;
            pkgName = pkg._name;
            resName = itemName;
            return true;
        }

        internal static GObject CreateObjectFromURL(string url)
        {
            string pkgName, resName;
            if (!ResolveURL(url, out pkgName, out resName))
                return null;
            return CreateObject(pkgName, resName);
        }

        // ------------------------------------------------------------------------------------------ loading

        /// <summary>
        /// UI/&lt;name&gt;.json under the engine's Resources folder (found as Resources.Load finds it).
        /// </summary>
        static string ViewFile(string name)
        {
            return Resources.FindFile(Resources.Root, "UI/" + name, new[] { ".json" });
        }

        internal static UIPackage Load(string name, string json)
        {
            var pkg = new UIPackage();
            pkg._name = name;
            pkg._doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
            JsonElement root = pkg._doc.RootElement;
            pkg._id = Str(root, "id");
            JsonElement comps;
            if (root.TryGetProperty("components", out comps) && comps.ValueKind == JsonValueKind.Object)
            {
                foreach (var p in comps.EnumerateObject())
                {
                    pkg._components[p.Name] = p.Value;
                    string id = Str(p.Value, "id");
                    if (id != null)
                        pkg._nameById[id] = p.Name;
                }
            }
            _byName[name] = pkg;
            if (pkg._id != null)
                _byId[pkg._id] = pkg;
            return pkg;
        }

        // ------------------------------------------------------------------------------------------ building

        GObject Build(string resName, string typeOverride)
        {
            JsonElement view;
            if (resName == null || !_components.TryGetValue(resName, out view))
            {
                Debug.LogWarning("FairyGUI: resource not found - " + resName + " in " + _name);
                return null;
            }
            string type = typeOverride;
            if (type == null || type == "component")
                type = Str(view, "type") ?? type ?? "component";
            GObject obj = NewObject(type, "ui://" + _name + "/" + resName);
            obj._packageName = _name;
            obj._resName = resName;
            obj.name = resName;
            ApplyGeometry(obj, view);
            var com = obj as GComponent;
            if (com != null)
                BuildComponent(com, view, resName);
            ApplyContent(obj, view);
            obj.sourceHeight = (int)obj.height;
            return obj;
        }

        static GObject NewObject(string type, string url)
        {
            Type ext;
            if (url != null && UIObjectFactory._extensions.TryGetValue(url, out ext))
                return (GObject)Activator.CreateInstance(ext);
            switch (type)
            {
                case "button": return new GButton();
                case "label": return new GLabel();
                case "list": return new GList();
                case "slider": return new GSlider();
                case "loader": return new GLoader();
                case "text": return new GTextField();
                case "richtext": return new GRichTextField();
                case "input": return new GTextInput();
                case "graph": return new GGraph();
                case "group": return new GGroup();
                case "image": return new GImage();
                case "component": return new GComponent();
                default:
                    throw new Exception("FairyGUI view: unknown object type '" + type + "'");
            }
        }

        void BuildComponent(GComponent com, JsonElement view, string resName)
        {
            JsonElement arr;
            if (view.TryGetProperty("controllers", out arr) && arr.ValueKind == JsonValueKind.Array)
            {
                foreach (var c in arr.EnumerateArray())
                {
                    var ctrl = new Controller { name = Str(c, "name") };
                    JsonElement pages;
                    if (c.TryGetProperty("pages", out pages))
                    {
                        if (pages.ValueKind == JsonValueKind.Array)
                        {
                            foreach (var pg in pages.EnumerateArray())
                                ctrl._pageNames.Add(pg.ValueKind == JsonValueKind.String ? pg.GetString() : pg.ToString());
                        }
                        else if (pages.ValueKind == JsonValueKind.Number)
                        {
                            for (int i = 0; i < pages.GetInt32(); i++)
                                ctrl._pageNames.Add(i.ToString());
                        }
                    }
                    int sel = Int(c, "selected", 0);
                    if (sel >= 0 && sel < ctrl._pageNames.Count)
                        ctrl.SetSelectedIndex(sel);
                    else if (ctrl._pageNames.Count == 0)
                        ctrl.SetSelectedIndex(-1);
                    com._controllers.Add(ctrl);
                }
            }

            var groups = new List<KeyValuePair<GObject, string>>();
            if (view.TryGetProperty("children", out arr) && arr.ValueKind == JsonValueKind.Array)
            {
                foreach (var c in arr.EnumerateArray())
                {
                    GObject child = CreateChild(c);
                    com.AddChild(child);
                    string sel = Str(c, "selectionController");
                    if (sel != null && child is GList)
                        ((GList)child).selectionController = com.GetController(sel);
                    string g = Str(c, "group");
                    if (g != null)
                        groups.Add(new KeyValuePair<GObject, string>(child, g));
                }
            }
            foreach (var kv in groups)
                kv.Key.group = com.GetChild(kv.Value) as GGroup;

            if (view.TryGetProperty("transitions", out arr) && arr.ValueKind == JsonValueKind.Array)
            {
                foreach (var t in arr.EnumerateArray())
                    com._transitions.Add(new Transition { name = Str(t, "name"), _duration = Float(t, "duration", 0f) });
            }

            var list = com as GList;
            bool scroll = Bool(view, "scroll", list != null);
            if (scroll)
            {
                var pane = new ScrollPane(com);
                string header = Str(view, "header"), footer = Str(view, "footer");
                if (header != null)
                    pane.header = CreateRef(header) as GComponent;
                if (footer != null)
                    pane.footer = CreateRef(footer) as GComponent;
                com.scrollPane = pane;
            }
            if (list != null)
            {
                string item = Str(view, "item");
                if (item != null)
                    list.defaultItem = item.StartsWith("ui://") ? item : "ui://" + _name + "/" + item;
                list._layout = Layout(Str(view, "layout"));
                list._columnGap = Int(view, "columnGap", 0);
                list.lineGap = Int(view, "lineGap", 0);
                list.columnCount = Int(view, "columnCount", 0);
            }
            var xml = new FairyGUI.Utils.XML { name = resName, node = view };
            com.ConstructFromXML(xml);
        }

        static ListLayoutType Layout(string s)
        {
            switch (s)
            {
                case "row": return ListLayoutType.SingleRow;
                case "flow_hz": return ListLayoutType.FlowHorizontal;
                case "flow_vt": return ListLayoutType.FlowVertical;
                case "pagination": return ListLayoutType.Pagination;
                default: return ListLayoutType.SingleColumn;
            }
        }

        /// <summary>
        /// A component given by name in this package or by "ui://" url.
        /// </summary>
        GObject CreateRef(string src)
        {
            if (src.StartsWith("ui://"))
                return CreateObjectFromURL(src);
            return Build(src, null);
        }

        GObject CreateChild(JsonElement c)
        {
            string type = Str(c, "type") ?? "component";
            string src = Str(c, "src");
            GObject child;
            if (src != null)
            {
                string pkgName = _name, resName = src;
                if (src.StartsWith("ui://") && !ResolveURL(src, out pkgName, out resName))
                    throw new Exception("FairyGUI view " + _name + ": child '" + Str(c, "name") + "' refers to unknown " + src);
                UIPackage pkg;
                if (!_byName.TryGetValue(pkgName, out pkg))
                    pkg = AddPackage(pkgName);
                child = pkg.Build(resName, type);
                if (child == null)
                    throw new Exception("FairyGUI view " + _name + ": child '" + Str(c, "name") + "' refers to unknown component " + src);
            }
            else
            {
                child = NewObject(type, null);
                ApplyGeometry(child, c);
                var com = child as GComponent;
                if (com != null)
                    BuildComponent(com, c, Str(c, "name"));
            }
            child.name = Str(c, "name") ?? string.Empty;
            ApplyGeometry(child, c);
            ApplyContent(child, c);
            child.sourceHeight = (int)child.height;
            return child;
        }

        static void ApplyGeometry(GObject obj, JsonElement v)
        {
            obj.SetXY(Float(v, "x", obj.x), Float(v, "y", obj.y));
            obj.SetSize(Float(v, "width", obj.width), Float(v, "height", obj.height));
        }

        static void ApplyContent(GObject obj, JsonElement v)
        {
            obj.visible = Bool(v, "visible", obj.visible);
            var button = obj as GButton;
            string mode = Str(v, "mode");
            if (button != null && mode != null)
                button._mode = mode == "check" ? ButtonMode.Check : mode == "radio" ? ButtonMode.Radio : ButtonMode.Common;
            string text = Str(v, "text");
            if (text != null)
                obj.text = text;
            string icon = Str(v, "icon");
            if (icon != null)
                obj.icon = icon;
            if (button != null && Bool(v, "selected", false))
                button.selected = true;
        }

        static string Str(JsonElement e, string key)
        {
            JsonElement v;
            if (e.ValueKind == JsonValueKind.Object && e.TryGetProperty(key, out v) && v.ValueKind == JsonValueKind.String)
                return v.GetString();
            return null;
        }

        static float Float(JsonElement e, string key, float def)
        {
            JsonElement v;
            if (e.ValueKind == JsonValueKind.Object && e.TryGetProperty(key, out v) && v.ValueKind == JsonValueKind.Number)
                return (float)v.GetDouble();
            return def;
        }

        static int Int(JsonElement e, string key, int def)
        {
            JsonElement v;
            if (e.ValueKind == JsonValueKind.Object && e.TryGetProperty(key, out v) && v.ValueKind == JsonValueKind.Number)
                return v.GetInt32();
            return def;
        }

        static bool Bool(JsonElement e, string key, bool def)
        {
            JsonElement v;
            if (e.ValueKind == JsonValueKind.Object && e.TryGetProperty(key, out v) && (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False))
                return v.GetBoolean();
            return def;
        }
    }

    public static class UIObjectFactory
    {
        internal static readonly Dictionary<string, Type> _extensions = new Dictionary<string, Type>();

        /// <summary>
        /// Components made from this item ("ui://Package/Item") are instances of type (a GComponent subclass).
        /// </summary>
        public static void SetPackageItemExtension(string url, Type type)
        {
            string key = UIPackage.NormalizeURL(url) ?? url;
            _extensions[key] = type;
        }
    }

    /// <summary>
    /// A label component: its text and icon go to its "title" and "icon" children.
    /// </summary>
    internal class GLabel : GComponent
    {
        public override string text
        {
            get { return _text; }
            set
            {
                _text = value;
                GObject t = GetChild("title");
                if (t != null)
                    t.text = value;
            }
        }

        public override string icon
        {
            get { return _icon; }
            set
            {
                _icon = value;
                GObject i = GetChild("icon");
                if (i != null)
                    i.icon = value;
            }
        }
    }
}
