using System;
using System.Collections.Generic;
using System.IO;

public static class Utils
{
    private static readonly DateTime _Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public static long GetUTCSecondsSince1970()
    {
        return (long)(DateTime.UtcNow - _Epoch).TotalSeconds;
    }

    /// <summary>
    /// Whole UTC days since 1970: a day number that runs on across the year end.
    /// </summary>
    public static int GetUTCDaysSince1970(DateTime inTime)
    {
        return (inTime - _Epoch).Days;
    }

    public static string GetStringFromDictionary<T>(this Dictionary<string, T> inDictionary)
    {
        List<string> pairs = new List<string>();
        foreach (KeyValuePair<string, T> pair in inDictionary)
        {
            pairs.Add(pair.Key + ": " + pair.Value);
        }
        return string.Join(", ", pairs.ToArray());
    }

    public static void WriteAllBytes(string inPath, byte[] inBytes)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(inPath));
        File.WriteAllBytes(inPath, inBytes);
    }

    /// <summary>
    /// -1, 0 or 1 as inVersionA is older than, the same as or newer than inVersionB, number by
    /// number ("1.10" is newer than "1.9"). A missing or empty number counts as 0, so an empty
    /// version is older than any.
    /// </summary>
    public static int CompareVersions(string inVersionA, string inVersionB)
    {
        string[] a = (inVersionA ?? string.Empty).Split('.');
        string[] b = (inVersionB ?? string.Empty).Split('.');
        for (int i = 0; i < Math.Max(a.Length, b.Length); i++)
        {
            int numberA, numberB;
            int.TryParse(i < a.Length ? a[i] : null, out numberA);
            int.TryParse(i < b.Length ? b[i] : null, out numberB);
            if (numberA != numberB)
            {
                return numberA < numberB ? -1 : 1;
            }
        }
        return 0;
    }

    /// <summary>
    /// The daily login bonus is due on the first session of a new UTC day.
    /// </summary>
    public static bool IsEligibleForDailyLoginBonus()
    {
        return PersistentPlayerData.Instance.LastDayPlayed != GetUTCDaysSince1970(DateTime.UtcNow);
    }

    /// <summary>
    /// The device's clock may be trusted for the bonus only when the time server has answered and
    /// the clock is within an hour of it.
    /// </summary>
    public static bool IsClockCloseEnoughForDailyLoginBonus()
    {
        AuthenticTimeKeeper timeKeeper = AuthenticTimeKeeper.Instance;
        return timeKeeper.HasAuthenticTime && Math.Abs((DateTime.UtcNow - timeKeeper.AuthenticTime).TotalHours) <= 1.0;
    }

    /// <summary>
    /// The time left until the next UTC midnight, as "h:mm:ss".
    /// </summary>
    public static string GetTimeUntilTomorrow()
    {
        DateTime now = DateTime.UtcNow;
        TimeSpan left = now.Date.AddDays(1) - now;
        return string.Format("{0}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
    }
}
