/*
 * Instance loads the build's store, version, slow-platform flag and per-service keys from a
 * Resources asset on first use and keeps it. Config gathers the service keys into one serialized
 * block.
 */
using System;
using UnityEngine;

/// <summary>
/// The build's settings, from Resources/VersionInfo: the store it ships to, its version and the
/// services' keys.
/// </summary>
public class VersionInfo : ScriptableObject
{
    [Serializable]
    public class Configuration
    {
        public bool DoesSupportFacebook;
        public string ChartboostId;
        public string ChartboostSignature;
        public string AdColonyKey;
        public string AdColonyZone;
        public string AdColonyVersionFormat;
        public string AmazonAdKey;
        public string FlurryKey;
        public string FlurryAdSpace;
    }

    private static VersionInfo _Instance;
    public static VersionInfo Instance
    {
        get
        {
            // A missing asset leaves Instance null, and each later access tries the load again.
            if (_Instance == null)
                _Instance = Resources.Load("VersionInfo", typeof(VersionInfo)) as VersionInfo;
            return _Instance;
        }
    }

    public string Version;
    public PlatformAppStore PlatformAppStore;
    public bool IsPlatformSlow;
    public Configuration Config;
}
