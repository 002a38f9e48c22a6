// Stands in for the Propeller multiplayer SDK, unreachable: every launch ends in SdkFailed, unless a test plays the service through OnLaunch.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class PropellerSDKListener
{
    public virtual void SdkCompletedWithExit() { }
    public virtual void SdkCompletedWithMatch(Dictionary<string, string> inMatchInfo) { }
    public virtual void SdkFailed(string inReason) { }
    public virtual void SdkSocialLogin(bool inAllowCache) { }
    public virtual void SdkSocialInvite(Dictionary<string, string> inInviteDetail) { }
    public virtual void SdkSocialShare(Dictionary<string, string> inShareDetail) { }
}

public class PropellerSDK : MonoBehaviour
{
    public enum ContentOrientation { portrait }

    public string GameKey;
    public string GameSecret;
    public string HostGameObjectName;
    public ContentOrientation Orientation;
    public bool AndroidGameHandleLogin;
    public bool iOSGameHandleLogin;

    /// <summary>Plays the service: gets each launch's listener, and the match result sent with it (null for a plain launch).</summary>
    public static Action<PropellerSDKListener, Dictionary<string, object>> OnLaunch;
    /// <summary>Every social login answer the game gave.</summary>
    public static List<Dictionary<string, string>> SocialLogins = new List<Dictionary<string, string>>();

    public void Init() { }

    public static void SdkSocialLoginCompleted(Dictionary<string, string> inLoginInfo) { SocialLogins.Add(inLoginInfo); }

    public static void Launch(PropellerSDKListener inListener) { LaunchWithMatchResult(null, inListener); }

    public static void LaunchWithMatchResult(Dictionary<string, object> inMatchResult, PropellerSDKListener inListener)
    {
        if (OnLaunch != null)
            OnLaunch(inListener, inMatchResult);
        else
            inListener.SdkFailed("Network unreachable");
    }

    public static void SyncChallengeCounts() { }
    public static void SyncTournamentInfo() { }
    public static void SyncVirtualGoods() { }
    public static void AcknowledgeVirtualGoods(string inTransactionId, bool inConsumed) { }
}
