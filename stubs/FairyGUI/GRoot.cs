// Stand-in for FairyGUI (GRoot and Window): the UI root sized from the screen and the design resolution, popups and
// windows (a window initialises and shows when added to the root, hides when removed). No drawing.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public class GRoot : GComponent
    {
        static GRoot _inst;
        readonly List<GObject> _popups = new List<GObject>();
        float _contentScaleFactor = 1f;

        public static GRoot inst
        {
            get
            {
                if (_inst == null)
                {
                    _inst = new GRoot();
                    _inst.name = "GRoot";
                    _inst.ApplyScreenSize();
                    Stage.inst.AddChild(_inst.displayObject);
                }
                return _inst;
            }
        }

        /// <summary>
        /// Fits the design resolution to the screen: the root is scaled by screen/design (by width, by
        /// height, or the smaller of the two) and sized to the screen in design units.
        /// </summary>
        public void SetContentScaleFactor(int designResolutionX, int designResolutionY, UIContentScaler.ScreenMatchMode screenMatchMode)
        {
            float sw = Screen.width, sh = Screen.height;
            float fx = designResolutionX > 0 ? sw / designResolutionX : 1f;
            float fy = designResolutionY > 0 ? sh / designResolutionY : 1f;
            float f;
            switch (screenMatchMode)
            {
                case UIContentScaler.ScreenMatchMode.MatchWidth:
                    f = fx;
                    break;
                case UIContentScaler.ScreenMatchMode.MatchHeight:
                    f = fy;
                    break;
                default:
                    f = Mathf.Min(fx, fy);
                    break;
            }
            if (f <= 0)
                f = 1f;
            _contentScaleFactor = f;
            ApplyScreenSize();
        }

        void ApplyScreenSize()
        {
            scale = new Vector2(_contentScaleFactor, _contentScaleFactor);
            SetSize((float)System.Math.Round(Screen.width / _contentScaleFactor), (float)System.Math.Round(Screen.height / _contentScaleFactor));
        }

        internal override void OnChildAdded(GObject child)
        {
            if (child is Window w)
                w.OnAddedToRoot();
        }

        internal override void OnChildRemoved(GObject child)
        {
            _popups.Remove(child);
            if (child is Window w)
                w.OnRemovedFromRoot();
        }

        /// <summary>
        /// Adds the object to the root as a popup (a window shows); HidePopup closes it (a window hides).
        /// </summary>
        public void ShowPopup(GObject popup)
        {
            if (popup == null)
                return;
            AddChild(popup);
            if (!_popups.Contains(popup))
                _popups.Add(popup);
        }

        public void HidePopup()
        {
            foreach (var p in _popups.ToArray())
                HidePopup(p);
        }

        public void HidePopup(GObject popup)
        {
            if (popup == null)
                return;
            _popups.Remove(popup);
            if (popup is Window w)
                w.Hide();
            else if (popup.parent == this)
                RemoveChild(popup);
        }

        /// <summary>
        /// The topmost window on the root, or null.
        /// </summary>
        public Window GetTopWindow()
        {
            for (int i = _children.Count - 1; i >= 0; i--)
            {
                if (_children[i] is Window w)
                    return w;
            }
            return null;
        }

        internal void ShowWindow(Window win)
        {
            AddChild(win);
        }

        internal void HideWindowImmediately(Window win)
        {
            if (win.parent == this)
                RemoveChild(win);
        }
    }

    /// <summary>
    /// A window: its content is contentPane; OnInit runs once before the first show, then DoShowAnimation
    /// (by default straight to OnShown); Hide runs DoHideAnimation (by default HideImmediately), and
    /// OnHide runs when it leaves the root.
    /// </summary>
    public class Window : GComponent
    {
        GComponent _contentPane;
        bool _inited;

        public GComponent contentPane
        {
            get { return _contentPane; }
            set
            {
                if (_contentPane == value)
                    return;
                if (_contentPane != null)
                    RemoveChild(_contentPane);
                _contentPane = value;
                if (_contentPane != null)
                {
                    AddChild(_contentPane);
                    SetSize(_contentPane.width, _contentPane.height);
                }
            }
        }

        bool isShowing
        {
            get { return parent != null; }
        }

        public void Show()
        {
            GRoot.inst.ShowWindow(this);
        }

        public void Hide()
        {
            if (isShowing)
                DoHideAnimation();
        }

        public void HideImmediately()
        {
            GRoot.inst.HideWindowImmediately(this);
        }

        void Init()
        {
            if (_inited)
                return;
            _inited = true;
            OnInit();
        }

        internal void OnAddedToRoot()
        {
            Init();
            DoShowAnimation();
        }

        internal void OnRemovedFromRoot()
        {
            OnHide();
        }

        protected virtual void OnInit()
        {
        }

        protected virtual void OnShown()
        {
        }

        protected virtual void OnHide()
        {
        }

        protected virtual void DoShowAnimation()
        {
            OnShown();
        }

        protected virtual void DoHideAnimation()
        {
            HideImmediately();
        }
    }
}
