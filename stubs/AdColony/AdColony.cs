// Stands in for the AdColony plug-in: no zone ever has a video, unless a test plays the service through AvailableZones and the callbacks.
using System;
using System.Collections.Generic;

public static class AdColony
{
    public static Action OnVideoStarted;
    public static Action OnVideoFinished;
    public static Action<bool, string, int> OnV4VCResult;

    /// <summary>Every request the game made, e.g. "ShowV4VC zone".</summary>
    public static List<string> Requests = new List<string>();
    public static HashSet<string> AvailableZones = new HashSet<string>();

    public static void Configure(string inAppVersion, string inAppId, params string[] inZoneIds)
    {
        Requests.Add("Configure " + inAppVersion + " " + inAppId + " " + string.Join(",", inZoneIds));
    }

    public static bool IsV4VCAvailable(string inZoneId) { return AvailableZones.Contains(inZoneId); }

    public static bool ShowV4VC(bool inShowPopup, string inZoneId)
    {
        Requests.Add("ShowV4VC " + inZoneId);
        return AvailableZones.Contains(inZoneId);
    }
}
