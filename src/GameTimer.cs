/*
 * Counts a duration down in DateTime ticks (100 ns units) against the wall clock. Each Update
 * subtracts the time since the previous Update or Reset. Once the remaining duration reaches zero
 * it clamps it and raises OverCallBack again on every later Update, so the caller must keep
 * calling Update to make progress.
 */
using UnityEngine;
using System;

public class GameTimer
{
    private long _duration;
    public long duration
    {
        get
        {
            if (_duration <= 0)
            {
                return 0;
            }
            return _duration;
        }
    }
    private long _currentTime;
    private long _tempTime;
    private long _elapsed;

    public event Action OverCallBack;

    public GameTimer(double duration)
    {
        // Any fraction of a tick is dropped by the cast.
        _duration = (long)duration;
        _currentTime = System.DateTime.Now.Ticks;
    }

    public void Reset()
    {
        // Moves only the reference point, so time spent before this call is not subtracted; the
        // remaining duration is not restored.
        _currentTime = System.DateTime.Now.Ticks;
        _tempTime = 0;
    }

    public void Update()
    {
        _tempTime = System.DateTime.Now.Ticks;
        _elapsed = _tempTime - _currentTime;

        // Only positive elapsed time is subtracted, so a clock set backwards never adds time.
        if (_elapsed > 0)
        {
            _duration -= _elapsed;
            _currentTime = _tempTime;
        }

        if (_duration <= 0)
        {
            _duration = 0;
            Over();
        }
    }

    private void Over()
    {
        if (OverCallBack != null)
        {
            OverCallBack();
        }
    }

    public string GetTimeString()
    {
        return FormatTime(_duration);
    }

    public static string FormatTime(double dur)
    {
        // Multiplying by 0.0000001 turns ticks into seconds: 36,610,000,000 ticks is 3661 s, which
        // gives "01 : 01 : 01".
        float durSecond = (float)(dur * 0.0000001f);
        if (durSecond <= 0f)
        {
            return "00 : 00 : 00";
        }
        int h = Mathf.FloorToInt(durSecond / 3600);
        int m = Mathf.FloorToInt((durSecond % 3600) / 60);
        int s = Mathf.FloorToInt((durSecond % 3600) % 60);
        return string.Format("{0:00} : {1:00} : {2:00}", h, m, s);
    }

    public static string FormatTime2(double dur)
    {
        float durSecond = (float)(dur * 0.0000001f);
        if (durSecond <= 0f)
        {
            return "00 : 00";
        }
        // Hours are discarded, so 3661 s shows as "01 : 01".
        int m = Mathf.FloorToInt((durSecond % 3600) / 60);
        int s = Mathf.FloorToInt((durSecond % 3600) % 60);
        return string.Format("{0:00} : {1:00}", m, s);
    }
}
