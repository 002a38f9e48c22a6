// Stands in for the Chartboost SDK: nothing ever gets cached, unless a test plays the service by raising its events through Raise.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    /// <summary>
    /// Empty here; the real enum names the failure reasons.
    /// </summary>
    public enum CBImpressionError { }

    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");
        private readonly string _Name;
        private CBLocation(string inName) { _Name = inName; }
        public static CBLocation locationFromName(string inName) { return new CBLocation(inName); }
        public override string ToString() { return _Name; }
    }

    public class CBSettings
    {
        public static readonly CBSettings Instance = new CBSettings();
        public string iOSAppId, iOSAppSecret, androidAppId, androidAppSecret, amazonAppId, amazonAppSecret;
        public int selectedAndroidPlatformIndex;
    }

    public class Chartboost : MonoBehaviour
    {
        public static event Action<CBLocation> didDismissInterstitial, didCacheInterstitial, didDisplayInterstitial,
            didCacheMoreApps, didDismissMoreApps, didDisplayMoreApps,
            didCacheRewardedVideo, didDismissRewardedVideo, didDisplayRewardedVideo;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial, didFailToLoadMoreApps, didFailToLoadRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        public static event Func<CBLocation, bool> shouldDisplayInterstitial;

        /// <summary>Every request the game made, e.g. "cacheInterstitial sessionStart".</summary>
        public static List<string> Requests = new List<string>();

        /// <summary>Plays the service: raises the named event, e.g. Raise("didCacheInterstitial", location).</summary>
        public static object Raise(string inEvent, params object[] inArgs)
        {
            Delegate handler = (Delegate)typeof(Chartboost).GetField(inEvent, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
            return handler == null ? null : handler.DynamicInvoke(inArgs);
        }

        private static void Request(string inRequest, CBLocation inLocation) { Requests.Add(inRequest + " " + inLocation); }

        /// <summary>
        /// Here the cache and show calls only record to Requests; the real SDK loads or shows an ad
        /// and raises its events.
        /// </summary>
        public static void cacheInterstitial(CBLocation inLocation) { Request("cacheInterstitial", inLocation); }
        public static void showInterstitial(CBLocation inLocation) { Request("showInterstitial", inLocation); }
        public static void cacheMoreApps(CBLocation inLocation) { Request("cacheMoreApps", inLocation); }
        public static void showMoreApps(CBLocation inLocation) { Request("showMoreApps", inLocation); }
        public static void cacheRewardedVideo(CBLocation inLocation) { Request("cacheRewardedVideo", inLocation); }
        public static void showRewardedVideo(CBLocation inLocation) { Request("showRewardedVideo", inLocation); }
        /// <summary>
        /// Always false here, whereas the real SDK reports whether an ad is showing.
        /// </summary>
        public static bool isImpressionVisible() { return false; }
    }
}
