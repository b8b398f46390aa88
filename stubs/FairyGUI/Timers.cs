// Stand-in for FairyGUI (Timers): timers stepped once per frame by the engine's player loop, through a hidden
// MonoBehaviour on a "[FairyGUI.Timers]" GameObject (as FairyGUI does), which also steps GTween and transitions.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    /// <summary>
    /// Only Add and Remove are offered here, while FairyGUI's Timers also has Exists, CallLater and
    /// AddUpdate.
    /// </summary>
    public class Timers
    {
        class Item
        {
            public float interval;
            public int repeat;
            public TimerCallback callback;
            public object param;
            public float elapsed;
            public bool deleted;
        }

        static Timers _inst;
        readonly List<Item> _items = new List<Item>();
        readonly List<Item> _toAdd = new List<Item>();

        public static Timers inst
        {
            get
            {
                if (_inst == null)
                    _inst = new Timers();
                TimersEngine.Ensure();
                return _inst;
            }
        }

        /// <summary>
        /// Calls the callback every interval seconds, repeat times (0 means forever).
        /// </summary>
        public void Add(float interval, int repeat, TimerCallback callback)
        {
            Add(interval, repeat, callback, null);
        }

        public void Add(float interval, int repeat, TimerCallback callback, object callbackParam)
        {
            if (callback == null)
                return;
            Item existing = Find(callback);
            if (existing != null)
            {
                existing.interval = interval;
                existing.repeat = repeat;
                existing.param = callbackParam;
                existing.elapsed = 0;
                return;
            }
            _toAdd.Add(new Item { interval = interval, repeat = repeat, callback = callback, param = callbackParam });
        }

        public void Remove(TimerCallback callback)
        {
            Item item = Find(callback);
            if (item != null)
            {
                item.deleted = true;
                _toAdd.Remove(item);
            }
        }

        Item Find(TimerCallback callback)
        {
            foreach (var i in _items)
                if (!i.deleted && i.callback == callback)
                    return i;
            foreach (var i in _toAdd)
                if (i.callback == callback)
                    return i;
            return null;
        }

        internal void Update(float dt)
        {
            if (_toAdd.Count > 0)
            {
                _items.AddRange(_toAdd);
                _toAdd.Clear();
            }
            for (int n = 0; n < _items.Count; n++)
            {
                var item = _items[n];
                if (item.deleted)
                    continue;
                item.elapsed += dt;
                if (item.elapsed < item.interval)
                    continue;
                item.elapsed -= item.interval;
                if (item.elapsed > item.interval)
                    item.elapsed = 0;
                if (item.repeat > 0)
                {
                    item.repeat--;
                    if (item.repeat == 0)
                        item.deleted = true;
                }
                item.callback(item.param);
            }
            _items.RemoveAll(i => i.deleted);
        }
    }

    /// <summary>
    /// The hidden behaviour that steps FairyGUI's timers, tweens and asynchronous creations each frame.
    /// </summary>
    internal class TimersEngine : MonoBehaviour
    {
        static TimersEngine _engine;

        internal static void Ensure()
        {
            if (_engine != null)
                return;
            var go = new GameObject("[FairyGUI.Timers]");
            Object.DontDestroyOnLoad(go);
            _engine = go.AddComponent<TimersEngine>();
        }

        void Update()
        {
            float dt = Time.deltaTime;
            Timers.inst.Update(dt);
            GTween.Update(dt);
        }
    }
}
