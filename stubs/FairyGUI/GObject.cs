// Stand-in for FairyGUI (GObject): the base UI object — name, data, position, size, visibility, relations, click and
// touch events (fired when called), coordinate conversion. No drawing.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public class GObject : EventDispatcher
    {
        public string name = string.Empty;
        public object data;

        internal string _packageName;
        internal string _resName;
        internal string _poolKey;

        float _x, _y, _z;
        float _width, _height;
        float _alpha = 1f;
        bool _visible = true;
        int _sortingOrder;
        Vector2 _scale = Vector2.one;
        Vector2 _pivot;
        Relations _relations;
        internal List<RelationItem> _dependents;
        internal bool _disposed;
        internal string _text;
        internal string _icon;

        public GObject()
        {
            displayObject = CreateDisplayObject();
            displayObject._owner = this;
        }

        internal virtual DisplayObject CreateDisplayObject()
        {
            return new DisplayObject();
        }

        public DisplayObject displayObject { get; internal set; }

        public GComponent parent { get; internal set; }

        public GGroup group { get; set; }

        public Relations relations
        {
            get
            {
                if (_relations == null)
                    _relations = new Relations(this);
                return _relations;
            }
        }

        // ---------------------------------------------------------------- position and size

        public float x
        {
            get { return _x; }
            set { SetXY(value, _y); }
        }

        public float y
        {
            get { return _y; }
            set { SetXY(_x, value); }
        }

        public float z
        {
            get { return _z; }
            set { _z = value; }
        }

        public Vector3 position
        {
            get { return new Vector3(_x, _y, _z); }
            set
            {
                _z = value.z;
                SetXY(value.x, value.y);
            }
        }

        public void SetXY(float xv, float yv)
        {
            if (_x == xv && _y == yv)
                return;
            float dx = xv - _x, dy = yv - _y;
            _x = xv;
            _y = yv;
            HandlePositionChanged(dx, dy);
        }

        internal virtual void HandlePositionChanged(float dx, float dy)
        {
        }

        public float width
        {
            get { return _width; }
            set { SetSize(value, _height); }
        }

        public float height
        {
            get { return _height; }
            set { SetSize(_width, value); }
        }

        public Vector2 size
        {
            get { return new Vector2(_width, _height); }
            set { SetSize(value.x, value.y); }
        }

        /// <summary>
        /// Height as the view file gives it, before any resize.
        /// </summary>
        public int sourceHeight { get; internal set; }

        public void SetSize(float wv, float hv)
        {
            if (wv < 0) wv = 0;
            if (hv < 0) hv = 0;
            if (_width == wv && _height == hv)
                return;
            float dw = wv - _width, dh = hv - _height;
            _width = wv;
            _height = hv;
            HandleSizeChanged();
            if (_dependents != null)
            {
                foreach (var item in _dependents.ToArray())
                    item.OnTargetSizeChanged(dw, dh);
            }
        }

        internal virtual void HandleSizeChanged()
        {
        }

        public Vector2 pivot
        {
            get { return _pivot; }
            set { _pivot = value; }
        }

        public void SetPivot(float xv, float yv)
        {
            _pivot = new Vector2(xv, yv);
        }

        public Vector2 scale
        {
            get { return _scale; }
            set { _scale = value; }
        }

        public float rotation { get; set; }
        public float rotationX { get; set; }
        public float rotationY { get; set; }

        /// <summary>
        /// Places the object in the middle of its parent (or of the root when it has none).
        /// </summary>
        public void Center()
        {
            GComponent r = parent ?? GRoot.inst;
            SetXY((int)((r.width - _width) / 2), (int)((r.height - _height) / 2));
        }

        /// <summary>
        /// Sizes the object to the root. With restraint it also keeps that size when the root is resized.
        /// </summary>
        public void MakeFullScreen(bool restraint = false)
        {
            SetSize(GRoot.inst.width, GRoot.inst.height);
            if (restraint)
                relations.Add(GRoot.inst, RelationType.Size);
        }

        // ---------------------------------------------------------------- state

        /// <summary>
        /// Name of the display object's GameObject.
        /// </summary>
        public string gameObjectName
        {
            get { return displayObject.gameObject.name; }
            set { displayObject.gameObject.name = value; }
        }

        public bool visible
        {
            get { return _visible; }
            // Only the flag changes here, so no parent layout or scroll bounds are redone, whereas
            // FairyGUI also hides the display object and notifies the parent.
            set { _visible = value; }
        }

        public float alpha
        {
            get { return _alpha; }
            set { _alpha = value; }
        }

        public bool touchable { get; set; } = true;

        /// <summary>
        /// Draw order among siblings: a parent keeps children with a higher order after (above) the others.
        /// </summary>
        public int sortingOrder
        {
            get { return _sortingOrder; }
            set
            {
                if (value < 0) value = 0;
                if (_sortingOrder == value)
                    return;
                _sortingOrder = value;
                if (parent != null)
                    parent.ChildSortingOrderChanged(this);
            }
        }

        public virtual string text
        {
            get { return _text; }
            set { _text = value; }
        }

        public virtual string icon
        {
            get { return _icon; }
            set { _icon = value; }
        }

        // ---------------------------------------------------------------- events

        public EventListener onClick { get { return GetListener("onClick"); } }
        public EventListener onTouchBegin { get { return GetListener("onTouchBegin"); } }
        public EventListener onTouchMove { get { return GetListener("onTouchMove"); } }
        public EventListener onTouchEnd { get { return GetListener("onTouchEnd"); } }
        public EventListener onRollOut { get { return GetListener("onRollOut"); } }
        public EventListener onDragEnd { get { return GetListener("onDragEnd"); } }

        // ---------------------------------------------------------------- coordinates

        /// <summary>
        /// Converts a point in this object's space to stage space (the root scales by its content scale factor).
        /// </summary>
        public Vector2 LocalToGlobal(Vector2 pt)
        {
            GObject o = this;
            while (o != null)
            {
                // Each level maps pt to pt * scale + position, so rotation and pivot are ignored,
                // unlike FairyGUI, which converts through the display objects' transforms. For
                // example, a child at (10,0) with scale 2 inside a parent at (100,50) maps (5,5)
                // to (20,10), then to (120,60).
                pt = new Vector2(pt.x * o._scale.x + o._x, pt.y * o._scale.y + o._y);
                o = o.parent;
            }
            return pt;
        }

        /// <summary>
        /// Converts a point in stage space to this object's space.
        /// </summary>
        public Vector2 GlobalToLocal(Vector2 pt)
        {
            if (parent != null)
                pt = parent.GlobalToLocal(pt);
            float sx = _scale.x == 0 ? 1 : _scale.x;
            float sy = _scale.y == 0 ? 1 : _scale.y;
            return new Vector2((pt.x - _x) / sx, (pt.y - _y) / sy);
        }

        // ---------------------------------------------------------------- tweens

        public GTweener TweenMoveX(float endValue, float duration)
        {
            return GTween.To(_x, endValue, duration).SetTarget(this, TweenPropType.X);
        }

        public GTweener TweenMoveY(float endValue, float duration)
        {
            return GTween.To(_y, endValue, duration).SetTarget(this, TweenPropType.Y);
        }

        // ---------------------------------------------------------------- typed views

        public GComponent asCom { get { return this as GComponent; } }
        public GButton asButton { get { return this as GButton; } }
        public GList asList { get { return this as GList; } }
        public GLoader asLoader { get { return this as GLoader; } }
        public GTextField asTextField { get { return this as GTextField; } }
        public GRichTextField asRichTextField { get { return this as GRichTextField; } }
        public GTextInput asTextInput { get { return this as GTextInput; } }
        public GGraph asGraph { get { return this as GGraph; } }
        public GGroup asGroup { get { return this as GGroup; } }
        public GImage asImage { get { return this as GImage; } }
        public GSlider asSlider { get { return this as GSlider; } }

        // ---------------------------------------------------------------- lifetime

        public virtual void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;
            if (parent != null)
                parent.RemoveChild(this);
            GTween.Kill(this);
            if (_relations != null)
                _relations.ClearAll();
            if (_dependents != null)
            {
                foreach (var item in _dependents.ToArray())
                    item.owner.relations.Remove(item);
            }
            displayObject.Dispose();
            ClearListeners();
        }

        public override string ToString()
        {
            return GetType().Name + "(" + name + ")";
        }
    }
}
