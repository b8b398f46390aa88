// Stand-in for behaviac (behaviour tree runtime): Workspace (where exported trees are) and a small runner for the XML trees.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

namespace behaviac
{
    public class Workspace
    {
        public enum EFileFormat
        {
            EFF_xml = 1,
            EFF_bson = 2,
            EFF_cs = 4,
        }

        private static Workspace sInstance;
        public static Workspace Instance
        {
            get { return sInstance ?? (sInstance = new Workspace()); }
        }

        public string FilePath { get; set; }
        /// <summary>
        /// FileFormat is never read in this stub, so trees are always loaded from XML; behaviac
        /// itself also loads bson and generated C# trees according to this setting.
        /// </summary>
        public EFileFormat FileFormat { get; set; } = EFileFormat.EFF_xml;

        private bool mMetaLoaded;
        private readonly Dictionary<string, XmlDocument> mDocs = new Dictionary<string, XmlDocument>();

        /// <summary>
        /// Runs every BehaviorLoader subclass of the loaded assemblies once, so the agents' members are known.
        /// </summary>
        private void LoadMetas()
        {
            if (mMetaLoaded)
            {
                return;
            }
            mMetaLoaded = true;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (System.Reflection.ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (var type in types)
                {
                    if (type != null && !type.IsAbstract && typeof(BehaviorLoader).IsAssignableFrom(type))
                    {
                        ((BehaviorLoader)Activator.CreateInstance(type)).Load();
                    }
                }
            }
        }

        /// <summary>
        /// Reads "&lt;FilePath&gt;/&lt;name&gt;.xml". A path inside a Unity Resources folder ("…/Resources/AI/…") is read
        /// with Resources.Load, as a player build would; any other path from the file system.
        /// </summary>
        internal BehaviorTree LoadTree(string treeName)
        {
            LoadMetas();
            XmlDocument doc;
            if (!mDocs.TryGetValue(treeName, out doc))
            {
                string text = ReadTreeText(treeName);
                if (text == null)
                {
                    Debug.LogError("behaviac: tree not found: " + treeName + " in " + FilePath);
                    return null;
                }
                doc = new XmlDocument();
                doc.LoadXml(text);
                mDocs[treeName] = doc;
            }
            return BehaviorTree.Build(doc.DocumentElement);
        }

        private string ReadTreeText(string treeName)
        {
            string dir = (FilePath ?? string.Empty).Replace('\\', '/').TrimEnd('/');
            const string marker = "/Resources/";
            int at = ("/" + dir + "/").IndexOf(marker, StringComparison.Ordinal);
            if (at >= 0)
            {
                string inResources = ("/" + dir + "/").Substring(at + marker.Length);
                var asset = Resources.Load<TextAsset>(inResources + treeName);
                if (asset != null)
                {
                    return asset.text;
                }
            }
            string file = Path.Combine(dir, treeName + ".xml");
            return File.Exists(file) ? File.ReadAllText(file) : null;
        }
    }

    /// <summary>
    /// A tree read from XML. Nodes: loop (runs its child every tick, stays running), sequence, selector,
    /// condition (property/method against a value), action (method id with params; a bool result is its
    /// success), and true/false.
    /// </summary>
    internal class BehaviorTree
    {
        private Node mRoot;

        public static BehaviorTree Build(XmlElement root)
        {
            var tree = new BehaviorTree();
            foreach (XmlNode child in root.ChildNodes)
            {
                var e = child as XmlElement;
                if (e != null)
                {
                    tree.mRoot = Node.Build(e);
                    break;
                }
            }
            return tree;
        }

        public EBTStatus Exec(Agent agent)
        {
            return mRoot == null ? EBTStatus.BT_SUCCESS : mRoot.Exec(agent);
        }

        private abstract class Node
        {
            public abstract EBTStatus Exec(Agent agent);

            public static Node Build(XmlElement e)
            {
                switch (e.Name)
                {
                    case "loop": return new Loop(Children(e));
                    case "sequence": return new Sequence(Children(e));
                    case "selector": return new Selector(Children(e));
                    case "condition": return new Condition(e);
                    case "action": return new Action(e);
                    case "true": return new Const(EBTStatus.BT_SUCCESS);
                    case "false": return new Const(EBTStatus.BT_FAILURE);
                }
                throw new FormatException("behaviac: unknown node " + e.Name);
            }

            private static List<Node> Children(XmlElement e)
            {
                var list = new List<Node>();
                foreach (XmlNode child in e.ChildNodes)
                {
                    var ce = child as XmlElement;
                    if (ce != null)
                    {
                        list.Add(Build(ce));
                    }
                }
                return list;
            }
        }

        private class Const : Node
        {
            private readonly EBTStatus mStatus;
            public Const(EBTStatus status) { mStatus = status; }
            public override EBTStatus Exec(Agent agent) { return mStatus; }
        }

        private class Loop : Node
        {
            private readonly List<Node> mChildren;
            public Loop(List<Node> children) { mChildren = children; }
            public override EBTStatus Exec(Agent agent)
            {
                foreach (var child in mChildren)
                {
                    child.Exec(agent);
                }
                return EBTStatus.BT_RUNNING;
            }
        }

        private class Sequence : Node
        {
            private readonly List<Node> mChildren;
            public Sequence(List<Node> children) { mChildren = children; }
            /// <summary>
            /// Each tick starts again from the first child and does not remember which child was
            /// running, unlike behaviac, whose sequence resumes at the child that returned running.
            /// </summary>
            public override EBTStatus Exec(Agent agent)
            {
                foreach (var child in mChildren)
                {
                    var s = child.Exec(agent);
                    if (s != EBTStatus.BT_SUCCESS)
                    {
                        return s;
                    }
                }
                return EBTStatus.BT_SUCCESS;
            }
        }

        private class Selector : Node
        {
            private readonly List<Node> mChildren;
            public Selector(List<Node> children) { mChildren = children; }
            /// <summary>
            /// As with Sequence, each tick restarts from the first child, whereas behaviac's
            /// selector resumes at the child that was still running.
            /// </summary>
            public override EBTStatus Exec(Agent agent)
            {
                foreach (var child in mChildren)
                {
                    var s = child.Exec(agent);
                    if (s != EBTStatus.BT_FAILURE)
                    {
                        return s;
                    }
                }
                return EBTStatus.BT_FAILURE;
            }
        }

        private static IMethod LoadMethod(XmlElement e)
        {
            uint id = uint.Parse(e.GetAttribute("method"));
            var method = AgentMeta.FindMethod(id);
            if (method == null)
            {
                throw new FormatException("behaviac: no method registered with id " + id + " (" + e.GetAttribute("name") + ")");
            }
            string p = e.GetAttribute("params");
            method.Load("Self", string.IsNullOrEmpty(p) ? new string[0] : p.Split(','));
            return method;
        }

        private class Action : Node
        {
            private readonly IMethod mMethod;
            public Action(XmlElement e) { mMethod = LoadMethod(e); }
            public override EBTStatus Exec(Agent agent)
            {
                mMethod.Run(agent);
                object r = mMethod.GetReturnValue();
                if (r is bool)
                {
                    return (bool)r ? EBTStatus.BT_SUCCESS : EBTStatus.BT_FAILURE;
                }
                return EBTStatus.BT_SUCCESS;
            }
        }

        /// <summary>&lt;condition property="curState" operator="Equal" value="Tail"/&gt; or method="id".</summary>
        private class Condition : Node
        {
            private readonly IProperty mProperty;
            private readonly IMethod mMethod;
            private readonly string mOperator;
            private readonly string mValue;

            public Condition(XmlElement e)
            {
                if (e.HasAttribute("property"))
                {
                    mProperty = AgentMeta.FindProperty(e.GetAttribute("property"));
                    if (mProperty == null)
                    {
                        throw new FormatException("behaviac: no property " + e.GetAttribute("property"));
                    }
                }
                else
                {
                    mMethod = LoadMethod(e);
                }
                mOperator = e.HasAttribute("operator") ? e.GetAttribute("operator") : "Equal";
                mValue = e.HasAttribute("value") ? e.GetAttribute("value") : "true";
            }

            public override EBTStatus Exec(Agent agent)
            {
                object lhs;
                Type type;
                if (mProperty != null)
                {
                    lhs = mProperty.GetValueObject(agent);
                    type = mProperty.ValueType;
                }
                else
                {
                    mMethod.Run(agent);
                    lhs = mMethod.GetReturnValue();
                    type = lhs != null ? lhs.GetType() : typeof(object);
                }
                object rhs = AgentMeta.ParseValue(type, mValue);
                return ComparerRegister.Compare(type, lhs, rhs, mOperator) ? EBTStatus.BT_SUCCESS : EBTStatus.BT_FAILURE;
            }
        }
    }
}
