// Stand-in for FairyGUI (GButton, GSlider): a button has a title, an icon and a selected state (check and radio
// buttons flip it when clicked); a slider has a value and a max. No drawing.
using UnityEngine;

namespace FairyGUI
{
    public class GButton : GComponent
    {
        bool _selected;
        internal ButtonMode _mode;

        public GButton()
        {
            onClick.AddInternal(OnClickInternal);
        }

        void OnClickInternal(EventContext context)
        {
            if (_mode == ButtonMode.Check)
                selected = !selected;
            else if (_mode == ButtonMode.Radio && !_selected)
                selected = true;
        }

        /// <summary>
        /// The button's label: also shown by its "title" child when the view has one.
        /// </summary>
        public string title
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

        public override string text
        {
            get { return title; }
            set { title = value; }
        }

        /// <summary>
        /// The icon url: also given to its "icon" child when the view has one.
        /// </summary>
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

        /// <summary>
        /// Selected state; it also moves the button's "button" controller, when it has one, to its
        /// second page (down) or first page (up).
        /// </summary>
        public bool selected
        {
            get { return _selected; }
            set
            {
                if (_selected == value)
                    return;
                _selected = value;
                Controller c = GetController("button");
                if (c != null && c.pageCount > 1)
                    c.SetSelectedIndex(value ? 1 : 0);
            }
        }
    }

    public class GSlider : GComponent
    {
        float _value;
        float _max = 100;

        public EventListener onChanged { get { return GetListener("onChanged"); } }
        public EventListener onGripTouchEnd { get { return GetListener("onGripTouchEnd"); } }

        public bool changeOnClick { get; set; } = true;

        public float max
        {
            get { return _max; }
            set { _max = value; }
        }

        /// <summary>
        /// Set by code, the value does not fire onChanged (as in FairyGUI); a drag would.
        /// </summary>
        public float value
        {
            get { return _value; }
            set { _value = value; }
        }
    }
}
