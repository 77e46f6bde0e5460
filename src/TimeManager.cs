using System;

/// <summary>
/// The game's clock, in Unix seconds from this machine's clock. A world lasts until the end of the
/// current day, and the week runs from day 1, Monday, to day 7.
/// </summary>
public static class TimeManager
{
    /// <summary>
    /// Whether the time has been checked against the game server's; only the code that asks the
    /// server sets it.
    /// </summary>
    public static bool hasServerTime;

    public static long CurrentSeconds
    {
        get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
    }

    public static long WorldExpirySeconds
    {
        get { return (CurrentSeconds / 86400 + 1) * 86400; }
    }

    public static int CurrentDayNumber
    {
        get { return ((int)DateTimeOffset.UtcNow.DayOfWeek + 6) % 7 + 1; }
    }
}
