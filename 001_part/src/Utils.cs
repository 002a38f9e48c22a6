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
}
