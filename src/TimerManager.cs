/*
 * Runs frame-driven callback timers. Each TimerManager.onTick call advances every TimerEvent by
 * Unity's deltaTime, fires its callback once the elapsed sum reaches interval, and removes it when
 * its repeat count reaches zero. All Register overloads go through AddTimer, which gives unkeyed
 * timers their hash code as key so GetTimer and UnRegister can find them.
 */
using System.Collections.Generic;

public delegate void TimerCallBack(object[] param);

public class TimerEvent
{
    public string key = "";
    public float interval;
    public int repeatCount = 1;
    public TimerCallBack callBack;
    public object[] paramObjs;

    private float curTimeSum;

    public bool onTick()
    {
        curTimeSum += UnityEngine.Time.deltaTime;
        if (curTimeSum >= interval)
        {
            // Resetting to zero, rather than subtracting interval, discards any overshoot past the
            // interval.
            curTimeSum = 0;
            // The count is decremented after the test. With 1, the callback fires once and the
            // count reaches 0. A start of 0 or below drops negative and fires on every interval
            // without ever being removed.
            if (repeatCount-- > 0 || repeatCount < 0)
                if (callBack != null)
                    try
                    {
                        callBack(paramObjs);
                    }
                    catch (System.Exception e)
                    {
                        UnityEngine.Debug.LogException(e);
                    }

            if (repeatCount == 0) return true;
        }

        return false;
    }
}

public static class TimerManager
{
    private static readonly List<TimerEvent> timerList = new List<TimerEvent>();

    public static void onTick()
    {
        for (var i = 0; i < timerList.Count; i++)
        {
            var timer = timerList[i];
            // Remove deletes this timer, and i-- revisits the slot it vacated so the next timer is
            // not skipped.
            if (timer.onTick() && timerList.Remove(timer)) i--;
        }
    }

    public static TimerEvent GetTimer(string key)
    {
        for (var i = 0; i < timerList.Count; i++)
        {
            var timer = timerList[i];
            if (timer.key == key) return timer;
        }

        return null;
    }

    public static TimerEvent Register(float interval, TimerCallBack callBack, params object[] objs)
    {
        return AddTimer(null, interval, 1, callBack, objs);
    }

    public static TimerEvent Register(float interval, int repeatCount, TimerCallBack callBack, params object[] objs)
    {
        return AddTimer(null, interval, repeatCount, callBack, objs);
    }

    public static TimerEvent Register(string key, float interval, TimerCallBack callBack, params object[] objs)
    {
        return AddTimer(key, interval, 1, callBack, objs);
    }

    public static TimerEvent Register(string key, float interval, int repeatCount, TimerCallBack callBack,
        params object[] objs)
    {
        return AddTimer(key, interval, repeatCount, callBack, objs);
    }

    private static TimerEvent AddTimer(string key, float interval, int repeatCount, TimerCallBack callBack,
        params object[] objs)
    {
        var timer = new TimerEvent();
        timer.key = key == null ? timer.GetHashCode().ToString() : key;
        timer.interval = interval;
        timer.repeatCount = repeatCount;
        timer.callBack = callBack;
        timer.paramObjs = objs;
        timerList.Add(timer);
        return timer;
    }

    public static void UnRegister(string key)
    {
        for (var i = 0; i < timerList.Count; i++)
        {
            var timer = timerList[i];
            // Removes every timer with this key, stepping i back after each removal.
            if (timer.key.Equals(key)) timerList.RemoveAt(i--);
        }
    }

    public static void UnRegister()
    {
        timerList.Clear();
    }
}
