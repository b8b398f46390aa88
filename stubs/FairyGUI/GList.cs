// Stand-in for FairyGUI (GList, ScrollPane): a list of items made from the package's item views, filled through
// itemRenderer / itemProvider, laid out in rows/columns, with single selection (a selection controller, bound in the
// view, goes to the clicked item's page) and a scroll pane whose pull and scroll events fire when called. A virtual
// list here realises every item (ChildIndexToItemIndex is the identity).
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public class GList : GComponent
    {
        public ListItemRenderer itemRenderer;
        public ListItemProvider itemProvider;

        /// <summary>
        /// Url of the item view used when no other is given ("ui://Package/Item").
        /// </summary>
        internal string defaultItem;

        internal ListLayoutType _layout;
        internal int _columnGap;
        int _lineGap;
        int _columnCount;
        bool _virtual;
        int _numItems;
        readonly Dictionary<string, Queue<GObject>> _pool = new Dictionary<string, Queue<GObject>>();
        readonly EventCallback1 _itemClick;

        public GList()
        {
            _itemClick = OnItemClick;
        }

        public EventListener onClickItem { get { return GetListener("onClickItem"); } }

        public int lineGap
        {
            get { return _lineGap; }
            set { _lineGap = value; Arrange(); }
        }

        public int columnCount
        {
            get { return _columnCount; }
            set { _columnCount = value; Arrange(); }
        }

        /// <summary>
        /// Stored only, as is verticalAlign: Arrange always places items from the left and top
        /// edges, whereas FairyGUI shifts rows and columns by these alignments.
        /// </summary>
        public AlignType align { get; set; }

        /// <summary>
        /// The controller whose page follows the clicked item's index (the view's "selectionController").
        /// </summary>
        public Controller selectionController { get; set; }

        public VertAlignType verticalAlign { get; set; }

        /// <summary>
        /// Makes the list virtual; here every item is still realised.
        /// </summary>
        public void SetVirtual()
        {
            _virtual = true;
        }

        public int numItems
        {
            get { return numChildren; }
            set
            {
                if (value < 0) value = 0;
                _numItems = value;
                int cnt = numChildren;
                if (value > cnt)
                {
                    for (int i = cnt; i < value; i++)
                    {
                        string url = itemProvider != null ? itemProvider(i) : null;
                        AddItemFromPool(url);
                    }
                }
                else
                {
                    for (int i = cnt - 1; i >= value; i--)
                        RemoveChildToPool(GetChildAt(i));
                }
                if (itemProvider != null)
                {
                    // An existing item made from another view than the provider now names is replaced.
                    for (int i = 0; i < System.Math.Min(cnt, value); i++)
                    {
                        string url = UIPackage.NormalizeURL(itemProvider(i) ?? defaultItem) ?? string.Empty;
                        GObject old = GetChildAt(i);
                        if ((old._poolKey ?? string.Empty) != url)
                        {
                            RemoveChildToPool(old);
                            AddChildAt(GetFromPool(url), i);
                        }
                    }
                }
                if (itemRenderer != null)
                {
                    for (int i = 0; i < value; i++)
                        itemRenderer(i, GetChildAt(i));
                }
                Arrange();
            }
        }

        /// <summary>
        /// Renders every item again (virtual lists).
        /// </summary>
        public void RefreshVirtualList()
        {
            numItems = _numItems;
        }

        public int ChildIndexToItemIndex(int index)
        {
            return index;
        }

        public GObject AddItemFromPool()
        {
            return AddItemFromPool(null);
        }

        public GObject AddItemFromPool(string url)
        {
            GObject obj = GetFromPool(url);
            return AddChild(obj);
        }

        GObject GetFromPool(string url)
        {
            if (string.IsNullOrEmpty(url))
                url = defaultItem;
            string key = UIPackage.NormalizeURL(url) ?? string.Empty;
            Queue<GObject> q;
            if (_pool.TryGetValue(key, out q) && q.Count > 0)
            {
                var o = q.Dequeue();
                o.visible = true;
                return o;
            }
            GObject obj = UIPackage.CreateObjectFromURL(url);
            if (obj == null)
                throw new System.Exception("GList " + name + ": no item view for url '" + url + "'");
            obj._poolKey = key;
            return obj;
        }

        public void RemoveChildToPool(GObject child)
        {
            RemoveChild(child);
            ReturnToPool(child);
        }

        public void RemoveChildrenToPool()
        {
            for (int i = numChildren - 1; i >= 0; i--)
                RemoveChildToPool(GetChildAt(i));
        }

        void ReturnToPool(GObject obj)
        {
            string key = obj._poolKey ?? string.Empty;
            Queue<GObject> q;
            if (!_pool.TryGetValue(key, out q))
            {
                q = new Queue<GObject>();
                _pool[key] = q;
            }
            q.Enqueue(obj);
        }

        internal override void OnChildAdded(GObject child)
        {
            child.onClick.AddInternal(_itemClick);
            Arrange();
        }

        internal override void OnChildRemoved(GObject child)
        {
            child.onClick.RemoveInternal(_itemClick);
            Arrange();
        }

        void OnItemClick(EventContext context)
        {
            GObject item = context.sender as GObject;
            if (item == null || item.parent != this)
                return;
            var button = item as GButton;
            if (button != null)
            {
                foreach (var c in _children)
                {
                    var b = c as GButton;
                    if (b != null)
                        b.selected = b == button;
                }
            }
            int index = _children.IndexOf(item);
            if (selectionController != null && index < selectionController.pageCount)
                selectionController.selectedIndex = index;
            onClickItem.Call(item);
        }

        /// <summary>
        /// Index of the first selected item, or -1. Setting it selects that item alone.
        /// </summary>
        public int selectedIndex
        {
            get
            {
                for (int i = 0; i < _children.Count; i++)
                {
                    var b = _children[i] as GButton;
                    if (b != null && b.selected)
                        return i;
                }
                return -1;
            }
            set
            {
                for (int i = 0; i < _children.Count; i++)
                {
                    var b = _children[i] as GButton;
                    if (b != null)
                        b.selected = i == value;
                }
            }
        }

        public void ClearSelection()
        {
            selectedIndex = -1;
        }

        /// <summary>
        /// Scrolls so the item at index is in view.
        /// </summary>
        public void ScrollToView(int index, bool ani = false, bool setFirst = false)
        {
            // ani is ignored and the jump is immediate, unlike FairyGUI, which tweens the scroll
            // when ani is true.
            if (scrollPane == null || index < 0 || index >= _children.Count)
                return;
            GObject item = _children[index];
            scrollPane.ScrollToView(item, setFirst);
        }

        /// <summary>
        /// Places the items by the list's layout (column, row, flow) and gaps.
        /// </summary>
        internal void Arrange()
        {
            float cx = 0, cy = 0, lineSize = 0;
            int inLine = 0;
            int perLine = _columnCount;
            foreach (var c in _children)
            {
                if (!c.visible)
                    continue;
                switch (_layout)
                {
                    case ListLayoutType.SingleRow:
                        c.SetXY(cx, 0);
                        cx += c.width + _columnGap;
                        break;
                    case ListLayoutType.FlowHorizontal:
                    // Pagination is laid out here as one long horizontal flow, whereas FairyGUI
                    // splits it into pages the size of the view.
                    case ListLayoutType.Pagination:
                        {
                            int n = perLine > 0 ? perLine : Mathf.Max(1, (int)((width + _columnGap) / Mathf.Max(1f, c.width + _columnGap)));
                            if (inLine >= n)
                            {
                                inLine = 0;
                                cx = 0;
                                cy += lineSize + _lineGap;
                                lineSize = 0;
                            }
                            c.SetXY(cx, cy);
                            cx += c.width + _columnGap;
                            lineSize = Mathf.Max(lineSize, c.height);
                            inLine++;
                        }
                        break;
                    case ListLayoutType.FlowVertical:
                        {
                            int n = perLine > 0 ? perLine : Mathf.Max(1, (int)((height + _lineGap) / Mathf.Max(1f, c.height + _lineGap)));
                            if (inLine >= n)
                            {
                                inLine = 0;
                                cy = 0;
                                cx += lineSize + _columnGap;
                                lineSize = 0;
                            }
                            c.SetXY(cx, cy);
                            cy += c.height + _lineGap;
                            lineSize = Mathf.Max(lineSize, c.width);
                            inLine++;
                        }
                        break;
                    default:
                        c.SetXY(0, cy);
                        cy += c.height + _lineGap;
                        break;
                }
            }
            if (scrollPane != null)
                scrollPane.UpdateContent();
        }
    }

    /// <summary>
    /// Scroll state of a component. Setting a position fires onScroll; the pull and scroll-end events fire
    /// when the code or a test calls them.
    /// </summary>
    public class ScrollPane : EventDispatcher
    {
        readonly GComponent _owner;
        float _posX, _posY;
        float _contentWidth, _contentHeight;

        internal ScrollPane(GComponent owner)
        {
            _owner = owner;
        }

        public GComponent header { get; internal set; }
        public GComponent footer { get; internal set; }

        public bool inertiaDisabled { get; set; }

        public EventListener onScroll { get { return GetListener("onScroll"); } }
        public EventListener onScrollEnd { get { return GetListener("onScrollEnd"); } }
        public EventListener onPullDownRelease { get { return GetListener("onPullDownRelease"); } }
        public EventListener onPullUpRelease { get { return GetListener("onPullUpRelease"); } }

        public float contentWidth
        {
            get { return _contentWidth; }
        }

        float viewWidth
        {
            get { return _owner.width; }
        }

        float viewHeight
        {
            get { return _owner.height; }
        }

        public float posX
        {
            get { return _posX; }
            set { SetPos(Mathf.Clamp(value, 0, Mathf.Max(0, _contentWidth - viewWidth)), _posY); }
        }

        public float posY
        {
            get { return _posY; }
            set { SetPos(_posX, Mathf.Clamp(value, 0, Mathf.Max(0, _contentHeight - viewHeight))); }
        }

        void SetPos(float px, float py)
        {
            if (px == _posX && py == _posY)
                return;
            _posX = px;
            _posY = py;
            onScroll.Call();
        }

        public bool isBottomMost
        {
            get { return _posY >= Mathf.Max(0, _contentHeight - viewHeight); }
        }

        /// <summary>
        /// Size the header (or footer) stays open at after a pull-refresh; 0 closes it.
        /// </summary>
        public void LockHeader(int size)
        {
            lockedHeader = size;
        }

        internal int lockedHeader;

        public void ScrollTop()
        {
            posY = 0;
        }

        public void ScrollBottom()
        {
            posY = float.MaxValue;
        }

        /// <summary>
        /// Scrolls one step up (towards the top).
        /// </summary>
        public void ScrollUp()
        {
            posY = _posY - Step;
        }

        /// <summary>
        /// Scrolls one step down (towards the bottom).
        /// </summary>
        public void ScrollDown()
        {
            posY = _posY + Step;
        }

        float Step
        {
            // FairyGUI steps by the pane's scroll step, a fixed default from UIConfig, whereas
            // here a step is a tenth of the view height, at least 1, so a 300-high view moves 30
            // per call.
            get { return Mathf.Max(1f, viewHeight / 10f); }
        }

        internal void ScrollToView(GObject obj, bool setFirst)
        {
            if (setFirst || obj.y < _posY)
                posY = obj.y;
            else if (obj.y + obj.height > _posY + viewHeight)
                posY = obj.y + obj.height - viewHeight;
            if (obj.x < _posX)
                posX = obj.x;
            else if (obj.x + obj.width > _posX + viewWidth)
                posX = obj.x + obj.width - viewWidth;
        }

        /// <summary>
        /// Content size is the bounds of the owner's visible children.
        /// </summary>
        internal void UpdateContent()
        {
            float w = 0, h = 0;
            foreach (var c in _owner._children)
            {
                if (!c.visible)
                    continue;
                w = Mathf.Max(w, c.x + c.width);
                h = Mathf.Max(h, c.y + c.height);
            }
            _contentWidth = w;
            _contentHeight = h;
            _posX = Mathf.Clamp(_posX, 0, Mathf.Max(0, _contentWidth - viewWidth));
            _posY = Mathf.Clamp(_posY, 0, Mathf.Max(0, _contentHeight - viewHeight));
        }
    }
}
