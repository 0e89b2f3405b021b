/*
 * Formats a number of seconds as clock-style text through TimeSpan. The options are
 * minutes:seconds.hundredths, a single chosen component, or an "Xh Ym ZZs" form. Each uses the
 * TimeSpan components, so larger units than those shown are dropped rather than carried over.
 */
using System;
using UnityEngine;

public static class TimeFormat
{
    public enum Type
    {
        None,
        Hours,
        Minutes,
        Seconds
    }

    /// <summary>
    /// The enabled parts are joined with ":" and ".". For 75.456 s the result is "1:15.45". The
    /// minutes are the TimeSpan minute component, so 3,700 s shows minutes as "1" and the hour is
    /// lost.
    /// </summary>
    public static string GetTimeAsString(float time, bool showMinutes = true, bool showSeconds = true, bool showMilliSeconds = true)
    {
        TimeSpan timeSpan = TimeSpan.FromSeconds(time);
        string timeString = string.Empty;
        if (showMinutes)
        {
            timeString += timeSpan.Minutes.ToString("D1");
            if (showSeconds)
                timeString += ":";
        }
        if (showSeconds)
        {
            timeString += timeSpan.Seconds.ToString("D2");
            if (showMilliSeconds)
                timeString += ".";
        }
        if (showMilliSeconds)
        {
            // since milliseconds only have 3 digits, but we show just the first two of them
            // we divide both time knots by 10 instead of 100
            timeString += (timeSpan.Milliseconds / 10).ToString("D2");
        }

        return timeString;
    }

    /// <summary>
    /// Hours, Minutes or Seconds returns only that component without padding. None falls through to
    /// the hours-minutes-seconds form.
    /// </summary>
    public static string GetTimeAsString(float seconds, TimeFormat.Type type)
    {
        TimeSpan timeSpan = TimeSpan.FromSeconds(seconds);

        if (type == Type.Hours)
            return timeSpan.Hours.ToString("D1");
        else if (type == Type.Minutes)
            return timeSpan.Minutes.ToString("D1");
        else if (type == Type.Seconds)
            return timeSpan.Seconds.ToString("D1");

        return GetTimeAsString(seconds);
    }


    /// <summary>
    /// For example, 3,725 s gives "1h 2m 05s". Whole days are not shown, so 90,000 s gives "1h 0m
    /// 00s".
    /// </summary>
    public static string GetTimeAsString(float seconds)
    {
        TimeSpan timeSpan = TimeSpan.FromSeconds(seconds);
        string timeString = string.Empty;
        timeString += timeSpan.Hours.ToString("D1");
        timeString += "h ";
        timeString += timeSpan.Minutes.ToString("D1");
        timeString += "m ";
        timeString += timeSpan.Seconds.ToString("D2");
        timeString += "s";


        return timeString;
    }
}
