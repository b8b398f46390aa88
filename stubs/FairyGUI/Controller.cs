// Stand-in for FairyGUI (Controller and Transition): a controller holds a selected page and fires onChanged when code
// changes it; a transition has a length (from the view file) and calls back when its plays are over, stepped by Timers.
using System.Collections.Generic;

namespace FairyGUI
{
    public class Controller : EventDispatcher
    {
        internal string name;
        internal readonly List<string> _pageNames = new List<string>();
        int _selectedIndex;

        public EventListener onChanged { get { return GetListener("onChanged"); } }

        public int pageCount
        {
            get { return _pageNames.Count; }
        }

        public int selectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (_selectedIndex == value)
                    return;
                if (value < -1 || value >= _pageNames.Count)
                    throw new System.Exception("Invalid selectedIndex " + value + " for controller " + name + " (" + _pageNames.Count + " pages)");
                _selectedIndex = value;
                onChanged.Call();
            }
        }

        public void AddPage(string name)
        {
            _pageNames.Add(name ?? string.Empty);
        }

        /// <summary>
        /// Removes every page; the selection becomes -1 (firing onChanged if it was on a page).
        /// </summary>
        public void ClearPages()
        {
            _pageNames.Clear();
            if (_selectedIndex != -1)
                selectedIndex = -1;
        }

        /// <summary>
        /// Changes the page without firing onChanged.
        /// </summary>
        public void SetSelectedIndex(int value)
        {
            if (_selectedIndex == value)
                return;
            if (value < -1 || value >= _pageNames.Count)
                throw new System.Exception("Invalid selectedIndex " + value + " for controller " + name + " (" + _pageNames.Count + " pages)");
            _selectedIndex = value;
        }

    }

    public class Transition
    {
        internal string name;
        internal float _duration;
        PlayCompleteCallback _onComplete;
        TimerCallback _timer;

        internal bool playing;

        /// <summary>
        /// Plays the transition times times (a negative count repeats it until stopped) after delay
        /// seconds, then calls onComplete. Playing again first stops the current play, calling its callback.
        /// </summary>
        public void Play(int times, float delay, PlayCompleteCallback onComplete)
        {
            Stop(true, true);
            playing = true;
            _onComplete = onComplete;
            if (times < 0)
                return;
            if (times == 0)
                times = 1;
            _timer = OnTimer;
            Timers.inst.Add(delay + _duration * times, 1, _timer);
        }

        void OnTimer(object param)
        {
            _timer = null;
            if (!playing)
                return;
            playing = false;
            var cb = _onComplete;
            _onComplete = null;
            if (cb != null)
                cb();
        }

        public void Stop()
        {
            Stop(true, false);
        }

        public void Stop(bool setToComplete, bool processCallback)
        {
            if (!playing)
                return;
            playing = false;
            if (_timer != null)
            {
                Timers.inst.Remove(_timer);
                _timer = null;
            }
            var cb = _onComplete;
            _onComplete = null;
            if (processCallback && cb != null)
                cb();
        }
    }
}
