// Stand-in for FairyGUI (events): EventDispatcher, EventListener, EventContext and InputEvent. No input devices:
// an event fires when the code or a test calls it (e.g. button.onClick.Call()).
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    /// <summary>
    /// Base of every object that owns event listeners.
    /// </summary>
    public class EventDispatcher
    {
        internal Dictionary<string, EventListener> _listeners;

        internal EventListener GetListener(string type)
        {
            if (_listeners == null)
                _listeners = new Dictionary<string, EventListener>();
            EventListener listener;
            if (!_listeners.TryGetValue(type, out listener))
            {
                listener = new EventListener(this, type);
                _listeners[type] = listener;
            }
            return listener;
        }

        internal void ClearListeners()
        {
            if (_listeners == null)
                return;
            foreach (var l in _listeners.Values)
                l.Clear();
        }
    }

    /// <summary>
    /// One named event of one dispatcher. Callbacks run in the order they were added; a callback may
    /// add or remove callbacks while the event runs (the change applies from the next call).
    /// </summary>
    public class EventListener
    {
        readonly EventDispatcher _owner;
        readonly string _type;
        readonly List<System.Delegate> _callbacks = new List<System.Delegate>();
        List<EventCallback1> _internal;

        internal EventListener(EventDispatcher owner, string type)
        {
            _owner = owner;
            _type = type;
        }

        public void Add(EventCallback1 callback)
        {
            if (callback != null && !_callbacks.Contains(callback))
                _callbacks.Add(callback);
        }

        public void Add(EventCallback0 callback)
        {
            if (callback != null && !_callbacks.Contains(callback))
                _callbacks.Add(callback);
        }

        /// <summary>
        /// The library's own handler (a button flipping its state, a list reporting an item click):
        /// it runs before the others and Set/Clear leave it in place.
        /// </summary>
        internal void AddInternal(EventCallback1 callback)
        {
            if (_internal == null)
                _internal = new List<EventCallback1>();
            _internal.Add(callback);
        }

        internal void RemoveInternal(EventCallback1 callback)
        {
            if (_internal != null)
                _internal.Remove(callback);
        }

        public void Remove(EventCallback1 callback)
        {
            _callbacks.Remove(callback);
        }

        public void Remove(EventCallback0 callback)
        {
            _callbacks.Remove(callback);
        }

        public void Set(EventCallback1 callback)
        {
            _callbacks.Clear();
            Add(callback);
        }

        public void Set(EventCallback0 callback)
        {
            _callbacks.Clear();
            Add(callback);
        }

        public void Clear()
        {
            _callbacks.Clear();
        }

        static bool IsInputEvent(string type)
        {
            switch (type)
            {
                case "onTouchBegin":
                case "onTouchMove":
                case "onTouchEnd":
                case "onClick":
                case "onRollOut":
                case "onDragEnd":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Fires the event with no data.
        /// </summary>
        public void Call()
        {
            Call(null);
        }

        /// <summary>
        /// Fires the event; context.data is the given data (a touch or click event without data gets
        /// an InputEvent; a list's onClickItem gets the item).
        /// </summary>
        public void Call(object data)
        {
            var context = new EventContext();
            context.sender = _owner;
            context.type = _type;
            context.inputEvent = data as InputEvent ?? new InputEvent();
            // Touch and click events carry their InputEvent as data, as FairyGUI's do.
            context.data = data ?? (IsInputEvent(_type) ? context.inputEvent : null);
            if (_internal != null)
            {
                foreach (var cb in _internal.ToArray())
                    cb(context);
            }
            if (_callbacks.Count == 0)
                return;
            var snapshot = _callbacks.ToArray();
            foreach (var cb in snapshot)
            {
                if (cb is EventCallback1 cb1)
                    cb1(context);
                else if (cb is EventCallback0 cb0)
                    cb0();
            }
        }
    }

    /// <summary>
    /// What a callback receives: the dispatcher, the event data and the input state.
    /// </summary>
    public class EventContext
    {
        public EventDispatcher sender { get; internal set; }
        internal string type;
        public object data;
        public InputEvent inputEvent { get; internal set; }

        internal bool _touchCaptured;

        /// <summary>
        /// Keeps the touch routed to the sender until it ends; with no real touches this only marks it.
        /// </summary>
        public void CaptureTouch()
        {
            _touchCaptured = true;
        }
    }

    /// <summary>
    /// A touch or key event: the stage position, the finger id and the key.
    /// </summary>
    public class InputEvent
    {
        public float x;
        public float y;
        public int touchId = -1;
        public KeyCode keyCode;
    }
}
