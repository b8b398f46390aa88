using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One timer of TimerManager: it fires its handler every period (milliseconds, or frames for a
/// framer) until it has fired loop times; a loop of 0 or less repeats until removed.
/// </summary>
public class CTimer
{
    public delegate void OnTimeUpHandler(int seq);
    public delegate void OnTimeUpArgHandler(int seq, object arg);

    public int seq;
    public bool isFramer;
    public int period;
    public int loop;
    public float elapsed;
    public int firedCount;
    public bool finished;
    public OnTimeUpHandler onTimeUp;
    public OnTimeUpArgHandler onTimeUpArg;
    public object arg;

    /// <summary>Advances by delta (ms or frames) and fires each time a period is reached.</summary>
    public void Tick(float delta)
    {
        if (finished)
        {
            return;
        }
        elapsed += delta;
        while (!finished && elapsed >= period)
        {
            elapsed -= period;
            firedCount++;
            if (loop > 0 && firedCount >= loop)
            {
                finished = true;
            }
            if (onTimeUp != null)
            {
                onTimeUp(seq);
            }
            else if (onTimeUpArg != null)
            {
                onTimeUpArg(seq, arg);
            }
            if (period <= 0)
            {
                break;
            }
        }
    }
}

/// <summary>
/// Timers in milliseconds (AddTimer) and in frames (AddFramer), ticked by Update. Each add returns
/// the timer's sequence number, which is also passed to its handler and removes it.
/// </summary>
public class TimerManager : IManager
{
    private int mSeq;
    private List<CTimer> mTimers = new List<CTimer>();

    public int AddTimer(int milliseconds, int loop, CTimer.OnTimeUpHandler handler)
    {
        return Add(false, milliseconds, loop, handler, null, null);
    }

    public int AddTimer(int milliseconds, int loop, CTimer.OnTimeUpArgHandler handler, object arg)
    {
        return Add(false, milliseconds, loop, null, handler, arg);
    }

    public int AddFramer(int frames, int loop, CTimer.OnTimeUpHandler handler)
    {
        return Add(true, frames, loop, handler, null, null);
    }

    public int AddFramer(int frames, int loop, CTimer.OnTimeUpArgHandler handler, object arg)
    {
        return Add(true, frames, loop, null, handler, arg);
    }

    private int Add(bool isFramer, int period, int loop, CTimer.OnTimeUpHandler handler,
        CTimer.OnTimeUpArgHandler argHandler, object arg)
    {
        var timer = new CTimer()
        {
            seq = ++mSeq,
            isFramer = isFramer,
            period = period,
            loop = loop,
            onTimeUp = handler,
            onTimeUpArg = argHandler,
            arg = arg,
        };
        mTimers.Add(timer);
        return timer.seq;
    }

    public void RemoveTimer(int seq)
    {
        for (int i = 0; i < mTimers.Count; i++)
        {
            if (mTimers[i].seq == seq)
            {
                mTimers[i].finished = true;
            }
        }
    }

    public void RemoveTimer(CTimer.OnTimeUpHandler handler)
    {
        if (handler == null)
        {
            return;
        }
        for (int i = 0; i < mTimers.Count; i++)
        {
            if (mTimers[i].onTimeUp != null && mTimers[i].onTimeUp.Equals(handler))
            {
                mTimers[i].finished = true;
            }
        }
    }

    public void RemoveTimer(CTimer.OnTimeUpArgHandler handler)
    {
        if (handler == null)
        {
            return;
        }
        for (int i = 0; i < mTimers.Count; i++)
        {
            if (mTimers[i].onTimeUpArg != null && mTimers[i].onTimeUpArg.Equals(handler))
            {
                mTimers[i].finished = true;
            }
        }
    }

    public void Init()
    {
    }

    public void Update()
    {
        float ms = Time.deltaTime * 1000f;
        // Timers added by a handler start on the next Update.
        int count = mTimers.Count;
        for (int i = 0; i < count && i < mTimers.Count; i++)
        {
            var timer = mTimers[i];
            timer.Tick(timer.isFramer ? 1f : ms);
        }
        mTimers.RemoveAll(t => t.finished);
    }

    public void LatedUpdate()
    {
    }

    public void Clear()
    {
        mTimers.Clear();
    }

    public void Reset()
    {
        mTimers.Clear();
    }
}
