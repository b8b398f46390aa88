// Stand-in for FairyGUI (GGraph, GGroup, GImage): a graph can hold a native display object (a GoWrapper around a
// model); a group's bounds follow its members; an image has a colour. No drawing.
using UnityEngine;

namespace FairyGUI
{
    public class GGraph : GObject
    {
        internal override DisplayObject CreateDisplayObject()
        {
            return new Container();
        }

        public Color color { get; set; } = Color.white;

        /// <summary>
        /// Puts the object (e.g. a GoWrapper) inside the graph, replacing the one set before.
        /// </summary>
        public void SetNativeObject(DisplayObject obj)
        {
            var c = (Container)displayObject;
            if (_native != null && _native != obj && _native.parent == c)
                c.RemoveChild(_native);
            _native = obj;
            if (obj != null)
                c.AddChild(obj);
        }

        DisplayObject _native;
    }

    public class GGroup : GObject
    {
        public GroupLayoutType layout { get; set; }

        /// <summary>
        /// Moving a group moves its members with it.
        /// </summary>
        internal override void HandlePositionChanged(float dx, float dy)
        {
            if (parent == null || _updating)
                return;
            foreach (var c in parent._children)
            {
                if (c.group == this)
                    c.SetXY(c.x + dx, c.y + dy);
            }
        }

        bool _updating;

        /// <summary>
        /// Sets the group's bounds to those of its visible members.
        /// </summary>
        public void EnsureBoundsCorrect()
        {
            if (parent == null)
                return;
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            bool any = false;
            foreach (var c in parent._children)
            {
                if (c.group != this || !c.visible)
                    continue;
                any = true;
                minX = Mathf.Min(minX, c.x);
                minY = Mathf.Min(minY, c.y);
                maxX = Mathf.Max(maxX, c.x + c.width);
                maxY = Mathf.Max(maxY, c.y + c.height);
            }
            if (!any)
                return;
            _updating = true;
            SetXY(minX, minY);
            SetSize(maxX - minX, maxY - minY);
            _updating = false;
        }
    }

    public class GImage : GObject
    {
        public Color color { get; set; } = Color.white;
    }
}
