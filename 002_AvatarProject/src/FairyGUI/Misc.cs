/*
 * Delegate types for transition hooks, tween and play-complete callbacks, events and timers; the
 * timer delegate takes one object parameter.
 */
namespace FairyGUI
{
    using UnityEngine;

    public delegate void TransitionHook();
    public delegate void GTweenCallback();
    public delegate void GTweenCallback1(GTweener tweener);
    public delegate void PlayCompleteCallback();
    public delegate void EventCallback0();
    public delegate void EventCallback1(EventContext context);
    public delegate void TimerCallback(object param);
}
