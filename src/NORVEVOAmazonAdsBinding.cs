/*
 * Wraps a Java ad plugin on Android with static calls, using one plugin object that the static
 * constructor fetches from the plugin class's static "instance" method when the class is first
 * used. Init must run before ads are used: it creates a GameObject carrying a
 * NORVEVOAmazonAdsListener, keeps it alive across scene loads, and then passes the key and testing
 * flag to the plugin. The other methods forward to Java methods of the same name and return their
 * results.
 */
using UnityEngine;

public class NORVEVOAmazonAdsBinding
{    
    private static AndroidJavaObject _Plugin;

    public NORVEVOAmazonAdsBinding()
    {
    }

    static NORVEVOAmazonAdsBinding()
    {
        // Only the class reference is disposed at the end of this block; the instance object
        // stored in _Plugin is a separate reference and stays in use.
        using (var pluginClass = new AndroidJavaClass("com.peltera.NORVEVOAmazonAds.NORVEVOAmazonAdsPlugin"))
        {
            if (pluginClass == null)
            {
                Debug.LogError("Couldn't find NORVEVOAmazonAdsPlugin class!");
            }
            
            _Plugin = pluginClass.CallStatic<AndroidJavaObject>("instance");
        }
    }

    public static void Init(string inKey, bool inIsTesting)
    {
        var main = new GameObject("NORVEVOAmazonAdsListener");
        main.AddComponent<NORVEVOAmazonAdsListener>();
        Object.DontDestroyOnLoad(main);

        _Plugin.Call("Init", inKey, inIsTesting);
    }

    public static bool IsAdAvailable()
    {
        return _Plugin.Call<bool>("IsAdAvailable");
    }

    public static bool IsAdShowing()
    {
        // IsAdShowing is the only method here that checks for a missing plugin, and it returns
        // false in that case.
        if (_Plugin == null)
        {
            Debug.LogError("Couldn't load plugin...");
            return false;
        }
        
        return _Plugin.Call<bool>("IsAdShowing");
    }

    public static bool ShowAd()
    {
        return _Plugin.Call<bool>("ShowAd");
    }
}
