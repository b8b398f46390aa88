// Stand-in for FairyGUI (relations): an object follows another's size changes — its edges keep their distance to the
// target's left/right/top/bottom/centre, or its size follows the target's size.
using System.Collections.Generic;

namespace FairyGUI
{
    /// <summary>
    /// Only seven relation types exist here, while FairyGUI also has mixed-edge ones such as
    /// Left_Right, as well as Width and Height.
    /// </summary>
    public enum RelationType
    {
        Left_Left,
        Center_Center,
        Right_Right,
        Top_Top,
        Middle_Middle,
        Bottom_Bottom,
        Size
    }

    internal class RelationItem
    {
        public GObject owner;
        public GObject target;
        public RelationType type;

        /// <summary>
        /// Applies the target's size change to the owner (the target is normally the owner's parent).
        /// </summary>
        public void OnTargetSizeChanged(float dw, float dh)
        {
            // Only the target's size changes are followed here, while FairyGUI's relations also
            // move the owner when the target moves.
            switch (type)
            {
                case RelationType.Left_Left:
                case RelationType.Top_Top:
                    break;
                case RelationType.Center_Center:
                    owner.x += dw / 2;
                    break;
                case RelationType.Right_Right:
                    owner.x += dw;
                    break;
                case RelationType.Middle_Middle:
                    owner.y += dh / 2;
                    break;
                case RelationType.Bottom_Bottom:
                    owner.y += dh;
                    break;
                case RelationType.Size:
                    owner.SetSize(owner.width + dw, owner.height + dh);
                    break;
            }
        }
    }

    public class Relations
    {
        readonly GObject _owner;
        readonly List<RelationItem> _items = new List<RelationItem>();

        internal Relations(GObject owner)
        {
            _owner = owner;
        }

        public void Add(GObject target, RelationType relationType)
        {
            if (target == null)
                return;
            foreach (var i in _items)
                if (i.target == target && i.type == relationType)
                    return;
            var item = new RelationItem { owner = _owner, target = target, type = relationType };
            _items.Add(item);
            if (target._dependents == null)
                target._dependents = new List<RelationItem>();
            target._dependents.Add(item);
        }

        internal void Remove(RelationItem item)
        {
            _items.Remove(item);
            if (item.target._dependents != null)
                item.target._dependents.Remove(item);
        }

        public void ClearAll()
        {
            foreach (var item in _items.ToArray())
                Remove(item);
        }
    }
}
