/*
 * Clock helpers in Unix seconds: now, and today's local midnight.
 */
using System;

public class Helper
{
    public static long getNowTimer()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    public static double getTimer()
    {
        return getNowTimer();
    }

    public static long getZeroTimerStamp()
    {
        return new DateTimeOffset(DateTime.Today).ToUnixTimeSeconds();
    }
}
