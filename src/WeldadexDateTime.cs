using System;

public class WeldadexDateTime
{
    /// <summary>
    /// Time to get ten digits
    /// </summary>
    public static int GetTime(DateTime time)
    {
        // Seconds since 1970-01-01 00:00 UTC; a local or unspecified time is taken as this machine's
        // local time. Convert.ToInt32 rounds to the nearest second and throws beyond the int range.
        DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        var result = (time.ToUniversalTime() - startTime).TotalSeconds;
        return (Convert.ToInt32(result));
    }

    /// <summary>
    /// Ten-digit time
    /// </summary>
    public static DateTime GetTime(int timeStamp)
    {
        DateTime dtStart = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // Appending seven zeros multiplies by 10^7, which turns seconds into 100 ns ticks: 5
        // becomes 50000000 ticks, or 5 s.
        long lTime = long.Parse(timeStamp + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        return dtStart.Add(toNow).ToLocalTime();
    }
}
