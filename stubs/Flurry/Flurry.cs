// Stands in for the Flurry analytics and ads plug-in: events are kept in Requests, no ad space ever fills, unless a test plays the service through FlurryAndroidManager.Raise.
using System;
using System.Collections.Generic;
using System.Linq;

public enum FlurryAdPlacement { FullScreen }

public static class FlurryAndroid
{
    /// <summary>Every request the game made, e.g. "logEvent Paid Real Money For Item Level=3,Item=gem".</summary>
    public static List<string> Requests = new List<string>();

    public static void onStartSession(string inApiKey, bool inEnableLogging, bool inEnableTestAds) { Requests.Add("onStartSession " + inApiKey); }
    public static void logEvent(string inEventName, bool inIsTimed) { Requests.Add("logEvent " + inEventName); }
    public static void logEvent(string inEventName, Dictionary<string, string> inParameters, bool inIsTimed)
    {
        Requests.Add("logEvent " + inEventName + " " + string.Join(",", inParameters.Select(p => p.Key + "=" + p.Value)));
    }
    public static void setUserID(string inUserId) { Requests.Add("setUserID " + inUserId); }
    public static void fetchAdsForSpace(string inSpace, FlurryAdPlacement inPlacement) { Requests.Add("fetchAdsForSpace " + inSpace); }
    public static void displayAd(string inSpace, FlurryAdPlacement inPlacement) { Requests.Add("displayAd " + inSpace); }
}

public static class FlurryAndroidManager
{
    public static event Action<string> spaceDidReceiveAdEvent, spaceDidFailToReceiveAdEvent, onVideoCompletedEvent, onRenderFailedEvent,
        onAdClosedEvent, onAdOpenedEvent;

    /// <summary>Plays the service: raises the named event for an ad space.</summary>
    public static void Raise(string inEvent, string inSpace)
    {
        Action<string> handler = (Action<string>)typeof(FlurryAndroidManager).GetField(inEvent, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
        if (handler != null)
            handler(inSpace);
    }
}
