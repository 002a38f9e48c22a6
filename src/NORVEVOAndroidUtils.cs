/*
 * Forwards screenshot share requests to a Java plugin object, which the static constructor fetches
 * once from the plugin class's static "instance" method.
 */
using UnityEngine;

public static class NORVEVOAndroidUtils
{
    private static AndroidJavaObject _Plugin;

    static NORVEVOAndroidUtils()
    {
        using (var pluginClass = new AndroidJavaClass("com.peltera.NORVEVOAndroidUtils.NORVEVOAndroidUtilsPlugin"))
        {
            _Plugin = pluginClass.CallStatic<AndroidJavaObject>("instance");
        }
    }
    
    public static void ShareScreenShot(string inFileName, string inText, string inURL)
    {
        _Plugin.Call("ShareScreenShot", inFileName, inText, inURL);
    }
}
