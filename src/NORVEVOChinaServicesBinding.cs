/*
 * Exposes Java plugin features through static methods: purchases, sign-in, achievements,
 * leaderboards, saved games, video and static ads, and more-apps screens. On Android, the static
 * constructor fetches one plugin object from the class's static "instance" method. On other
 * platforms _Plugin is never set, and GetSecondarySplashFileName is the only method that checks
 * for this. Each method passes its arguments to the Java method of the same name and returns the
 * result as the requested type.
 */
using System.Collections.Generic;
using UnityEngine;

public class NORVEVOChinaServicesBinding
{    
    private static AndroidJavaObject _Plugin;

    /// <summary>
    /// Instances hold no state, because every member is static.
    /// </summary>
    public NORVEVOChinaServicesBinding()
    {
    }

    static NORVEVOChinaServicesBinding()
    {
        // The Java class is looked up only on Android, so the static constructor does not touch
        // the Java bridge on other platforms.
        if (Application.platform == RuntimePlatform.Android)
        {
            using (var pluginClass = new AndroidJavaClass("com.peltera.MaxAxeChina.NORVEVOChinaServicesPlugin"))
            {
                _Plugin = pluginClass.CallStatic<AndroidJavaObject>("instance");
            }
        }
    }

    public static void RefreshProductData(List<string> inItemIds)
    {
        // Casting the array to object passes it as one Java String[] argument; without the cast,
        // C# would expand it into separate params arguments, one per id.
        _Plugin.Call("RefreshProductData", (object) inItemIds.ToArray());
    }

    public static void Purchase(string inProductIdentifier)
    {
        _Plugin.Call("Purchase", inProductIdentifier);
    }

    public static void Consume(string inItemId, string inTransactionId)
    {
        _Plugin.Call("Consume", inItemId, inTransactionId);
    }

    public static void FetchUnconsumedPurchases()
    {
        _Plugin.Call("FetchUnconsumedPurchases");
    }

    public static string GetRateAppURL()
    {
        return _Plugin.Call<string>("GetRateAppURL");
    }

    public static string GetDownloadAppURL()
    {
        return _Plugin.Call<string>("GetDownloadAppURL");
    }

    public static void SignIn()
    {
        _Plugin.Call("SignIn");
    }

    public static void SignOut()
    {
        _Plugin.Call("SignOut");
    }

    public static bool IsSignedIn()
    {
        return _Plugin.Call<bool>("IsSignedIn");
    }

    public static bool DoesAllowSignOut()
    {
        return _Plugin.Call<bool>("DoesAllowSignOut");
    }

    public static void UpdateAchievementPercent(string inAchievmentId, int inPercent)
    {
        // The percent goes over as a Java int, and nothing here checks that it falls within 0 to
        // 100.
        _Plugin.Call("UpdateAchievementPercent", inAchievmentId, inPercent);
    }

    public static void ShowAchievements()
    {
        _Plugin.Call("ShowAchievements");
    }

    public static void RequestScores(string inLeaderboardId)
    {
        _Plugin.Call("RequestScores", inLeaderboardId);
    }

    public static void SubmitScore(string inLeaderboardId, long inScore)
    {
        // The score is a C# long and goes over as a Java long, so values beyond the int range are
        // not cut short.
        _Plugin.Call("SubmitScore", inLeaderboardId, inScore);
    }

    public static void ShowLeaderboards()
    {
        _Plugin.Call("ShowLeaderboards");
    }

    public static void SaveSavedGame(string inKey, string inData)
    {
        _Plugin.Call("SaveSavedGame", inKey, inData);
    }

    public static void ResolveSavedGame(string inKey, string inVersion, string inData)
    {
        // The version string goes to the plugin together with the key and data, unchanged.
        _Plugin.Call("ResolveSavedGame", inKey, inVersion, inData);
    }

    public static void LoadSavedGame(string inKey)
    {
        _Plugin.Call("LoadSavedGame", inKey);
    }

    public static bool IsVideoAdAvailable()
    {
        return _Plugin.Call<bool>("IsVideoAdAvailable");
    }

    public static void ShowVideoAd()
    {
        _Plugin.Call("ShowVideoAd");
    }

    public static void CacheStaticAd(string inZone)
    {
        _Plugin.Call("CacheStaticAd", inZone);
    }

    public static bool IsStaticAdAvailable(string inZone)
    {
        return _Plugin.Call<bool>("IsStaticAdAvailable", inZone);
    }

    public static void ShowStaticAd(string inZone)
    {
        _Plugin.Call("ShowStaticAd", inZone);
    }

    public static void SetShouldDisplayStaticAd(bool inShouldDisplay)
    {
        _Plugin.Call("SetShouldDisplayStaticAd", inShouldDisplay);
    }
        
    public static bool HandleStaticAdBackButton()
    {
        return _Plugin.Call<bool>("HandleStaticAdBackButton");
    }

    public static bool IsStaticAdShowing()
    {
        return _Plugin.Call<bool>("IsStaticAdShowing");
    }

    public static bool IsAboutGame()
    {
        return _Plugin.Call<bool>("IsAboutGame");
    }

    public static string GetAboutGame()
    {
        return _Plugin.Call<string>("GetAboutGame");
    }

    public static void ShowMoreApps()
    {
        _Plugin.Call("ShowMoreApps");
    }

    public static bool ShouldShowMoreApps()
    {
        return _Plugin.Call<bool>("ShouldShowMoreApps");
    }

    public static bool IsMoreAppsShowing()
    {
        return _Plugin.Call<bool>("IsMoreAppsShowing");
    }
    
    public static bool HandleMoreAppsBackButton()
    {
        return _Plugin.Call<bool>("HandleMoreAppsBackButton");
    }

    public static string GetSecondarySplashFileName()
    {
        // On platforms other than Android, a fixed file name is returned without calling the
        // plugin, so this method works where _Plugin is null.
        if (Application.platform != RuntimePlatform.Android)
        {
            return "avatar_20.png";
        }
        else
        {
            return _Plugin.Call<string>("GetSecondarySplashFileName");
        }
    }
}
