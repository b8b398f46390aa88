// Stand-in for FairyGUI (GComponent): a container of child objects, controllers and transitions, built from the
// view files (see UIPackage). Children keep FairyGUI's order rules (sortingOrder puts a child above the others).
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public class GComponent : GObject
    {
        internal readonly List<GObject> _children = new List<GObject>();
        internal readonly List<Controller> _controllers = new List<Controller>();
        internal readonly List<Transition> _transitions = new List<Transition>();

        internal override DisplayObject CreateDisplayObject()
        {
            return new Container();
        }

        internal Container container
        {
            get { return (Container)displayObject; }
        }

        public ScrollPane scrollPane { get; internal set; }

        public int numChildren
        {
            get { return _children.Count; }
        }

        public GObject AddChild(GObject child)
        {
            return AddChildAt(child, _children.Count);
        }

        public virtual GObject AddChildAt(GObject child, int index)
        {
            if (child == null)
                return null;
            // An index outside 0..count is clamped to the end here, whereas FairyGUI's AddChildAt
            // throws for an invalid index.
            if (index < 0 || index > _children.Count)
                index = _children.Count;
            if (child.parent == this)
            {
                SetChildIndex(child, index);
                return child;
            }
            if (child.parent != null)
                child.parent.RemoveChild(child);
            if (child.sortingOrder != 0)
                index = SortedIndex(child.sortingOrder, _children.Count);
            else
                index = Mathf.Min(index, FirstSortedIndex());
            _children.Insert(index, child);
            child.parent = this;
            OnChildAdded(child);
            return child;
        }

        internal virtual void OnChildAdded(GObject child)
        {
        }

        internal virtual void OnChildRemoved(GObject child)
        {
        }

        int FirstSortedIndex()
        {
            int i = _children.Count;
            while (i > 0 && _children[i - 1].sortingOrder != 0)
                i--;
            return i;
        }

        int SortedIndex(int order, int count)
        {
            int i = 0;
            for (; i < count; i++)
            {
                if (_children[i].sortingOrder > order)
                    break;
            }
            return i;
        }

        internal void ChildSortingOrderChanged(GObject child)
        {
            _children.Remove(child);
            int index = child.sortingOrder != 0 ? SortedIndex(child.sortingOrder, _children.Count) : FirstSortedIndex();
            _children.Insert(index, child);
        }

        public GObject RemoveChild(GObject child)
        {
            return RemoveChild(child, false);
        }

        public GObject RemoveChild(GObject child, bool dispose)
        {
            int index = _children.IndexOf(child);
            if (index != -1)
                RemoveChildAt(index, dispose);
            return child;
        }

        internal GObject RemoveChildAt(int index, bool dispose)
        {
            GObject child = _children[index];
            _children.RemoveAt(index);
            child.parent = null;
            OnChildRemoved(child);
            if (dispose)
                child.Dispose();
            return child;
        }

        /// <summary>
        /// The first child with this name, or null.
        /// </summary>
        public GObject GetChild(string name)
        {
            foreach (var c in _children)
                if (c.name == name)
                    return c;
            return null;
        }

        public GObject GetChildAt(int index)
        {
            return _children[index];
        }

        public GObject GetChildInGroup(GGroup group, string name)
        {
            foreach (var c in _children)
                if (c.group == group && c.name == name)
                    return c;
            return null;
        }

        public GObject[] GetChildren()
        {
            return _children.ToArray();
        }

        public int GetChildIndex(GObject child)
        {
            return _children.IndexOf(child);
        }

        public void SetChildIndex(GObject child, int index)
        {
            int old = _children.IndexOf(child);
            // A child that is not in this component is quietly ignored here, whereas FairyGUI's
            // SetChildIndex throws for it.
            if (old == -1)
                return;
            if (child.sortingOrder != 0)
                return;
            _children.RemoveAt(old);
            int max = FirstSortedIndex();
            if (index < 0) index = 0;
            if (index > max) index = max;
            _children.Insert(index, child);
        }

        public Controller GetController(string name)
        {
            foreach (var c in _controllers)
                if (c.name == name)
                    return c;
            return null;
        }

        public Transition GetTransition(string name)
        {
            foreach (var t in _transitions)
                if (t.name == name)
                    return t;
            return null;
        }

        /// <summary>
        /// Brings the groups' bounds up to date with their children.
        /// </summary>
        public void EnsureBoundsCorrect()
        {
            foreach (var c in _children)
            {
                if (c is GGroup g)
                    g.EnsureBoundsCorrect();
            }
            if (scrollPane != null)
                scrollPane.UpdateContent();
        }

        /// <summary>
        /// Called once the component's children, controllers and transitions are built from its view;
        /// extension classes (UIObjectFactory.SetPackageItemExtension) look their children up here.
        /// </summary>
        public virtual void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
        }

        public override void Dispose()
        {
            if (_disposed)
                return;
            foreach (var t in _transitions)
                t.Stop(false, false);
            for (int i = _children.Count - 1; i >= 0; i--)
            {
                var c = _children[i];
                c.parent = null;
                c.Dispose();
            }
            _children.Clear();
            base.Dispose();
        }
    }
}

namespace FairyGUI.Utils
{
    /// <summary>
    /// The view node a component was built from (here the entry of the view file, by name).
    /// </summary>
    public class XML
    {
        public string name;
        /// <summary>
        /// The view node is kept as the JSON element of its entry, unlike FairyGUI's XML class,
        /// which holds parsed XML attributes and child elements.
        /// </summary>
        public System.Text.Json.JsonElement node;
    }
}
