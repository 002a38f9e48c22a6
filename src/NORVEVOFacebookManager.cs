/*
 * Defines the common base for the game's Facebook access and picks which implementation to use. On
 * first use of the static Instance it builds either the SDK-backed subclass or a dummy, depending
 * on whether the build config enables Facebook. Subclasses handle login, requests, likes and score
 * calls, and fill the shared fields _UserID, _UserName, _Leaderboard and _HasPostedSuccesfully.
 * The base reads those fields to answer the leaderboard and player-provider members. The base also
 * has helpers that turn Graph JSON into SocialPlayer and SocialMessage objects and map player IDs
 * to cached photo files on disk.
 */
#define ALLOW_LOGGING

using System;
using System.Collections.Generic;
using SimpleJSON;
using System.Text;

public abstract class NORVEVOFacebookManager : ILeaderboardProvider, ISocialServicesProvider
{
    
    #region statics
    public static string FanPageFacebookID = "YOUR_FAN_PAGE_ID";
    public static string NorsaNoFacebookID = "YOUR_PUBLISHER_PAGE_ID";
    public static string NORVEVOFacebookID = "YOUR_STUDIO_PAGE_ID";
    public static string AppID = "YOUR_FACEBOOK_APP_ID";
    /// <summary>
    /// Login passes these read permissions, joined into one comma-separated string by
    /// GetPermissionsString; the post set is requested in a separate login step.
    /// </summary>
    public static string[] DesiredReadPermissions = new string[] { "user_games_activity", "public_profile", "email", "user_friends" };
    public static string[] DesiredPostPermissions = new string[] { "publish_actions" };
    /// <summary>
    /// The single shared instance; it is created lazily by Instance and never replaced afterwards.
    /// </summary>
    private static NORVEVOFacebookManager _Instance;
    #endregion
    
    #region events
    
    public event System.Action OnLoginChanged;
    
    #endregion
    
    #region properties
    /// <summary>
    /// The implementation is chosen once, on first access, so changing the config later does not
    /// switch between the SDK-backed and dummy managers.
    /// </summary>
    public static NORVEVOFacebookManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                if (VersionInfo.Instance.Config.DoesSupportFacebook)
                {
                    _Instance = new NORVEVOFacebookManagerFacebook();
                }
                else
                {
                    _Instance = new NORVEVOFacebookManagerDummy();
                }
            }
            return _Instance;
        }
    }
    
    /// <summary>
    /// Unlike Instance, this reads the config on every call, so it can disagree with the kind of
    /// instance that was already built.
    /// </summary>
    public bool IsFacebookSupported
    {
        get
        {
            return VersionInfo.Instance.Config.DoesSupportFacebook;
        }
    }
    
    #region subclass-implemented properties
    public abstract bool IsSignedIn { get; }
    public bool IsLoggedIn { get { return IsSignedIn; } }
    public abstract string AccessToken { get; }

    #endregion
    
    /// <summary>
    /// Set by the subclass after a score post; it stays false until a score report has come back.
    /// </summary>
    public bool HasPostedSuccesfully { get { return _HasPostedSuccesfully; }}
	public bool DoesAllowSignOut { get { return true; }}
	public bool DoesAllowSignIn { get { return true; }}
	
	#region ILeaderboardProvider implementation
	public ILeaderboardProvider LeaderboardProvider { get { return this; }}
	public string DefaultLeaderboardId { get;set; }
    #endregion
    
    /// <summary>
    /// Replaced by the subclass whenever scores load; a null value makes the leaderboard members
    /// report nothing, and FriendCount returns 0.
    /// </summary>
    protected Leaderboard _Leaderboard;
    protected bool _IsInitted;
    protected string _UserName;
    /// <summary>
    /// Filled from the logged-in user's Graph "id"; AddSocialPlayersToList uses it to leave the
    /// current user out.
    /// </summary>
    protected string _UserID;
    protected bool _HasPostedSuccesfully;
    
    #region ISocialServicesProvider implementation
    public bool CanUserUseFacebookComposer { get; private set; }
    
    public string UserName { get { return _UserName; }}
    #endregion
    #endregion
    
    #region public methods
    /// <summary>
    /// Joins the entries with ", " and puts no separator before the first one. For example,
    /// {"public_profile","email"} gives "public_profile, email", and an empty array gives "".
    /// </summary>
    public string GetPermissionsString(string[] inPermissions)
    {
        StringBuilder strBuilder = new StringBuilder();
        foreach (string permission in inPermissions)
        {
            if (strBuilder.Length > 0)
            {
                strBuilder.Append(", ");
            }
            
            strBuilder.Append(permission);
        }
        return strBuilder.ToString();
    }

    /// <summary>
    /// Same join as the array overload, for callers that hold a List.
    /// </summary>
    public string GetPermissionsString(List<string> inPermissions)
    {
        StringBuilder strBuilder = new StringBuilder();
        foreach (string permission in inPermissions)
        {
            if (strBuilder.Length > 0)
            {
                strBuilder.Append(", ");
            }
            
            strBuilder.Append(permission);
        }
        return strBuilder.ToString();
    }
    
    #region abstract methods
    #region login-related methods
    public abstract void CacheUserInfo();
    
    public abstract void SignOut();
    
    public abstract void LoginWithAllPermissions(string[] inAllPermissions, System.Action inOnLoginSuccess, System.Action< string > inOnLoginFail);
    
    public abstract void LoginWithPermissions(string[] inDesiredReadPermissions, string[] inDesiredPostPermissions, System.Action inOnLoginSuccess, System.Action< string > inOnLoginFail);
    #endregion
    
    #region message related methods
    public abstract void SendMessage(SocialMessage inMessage, System.Action< bool, SocialMessage > inOnSocialMessage);
    
    public abstract void SendMessageToMany(SocialMessage inMessage, List< SocialPlayer > inRecipients, System.Action< bool, SocialMessage, List< SocialPlayer > > inOnSocialMessage);
    
    public abstract void InviteFriends(System.Action< string, int > inOnFriendsInvited, string inData = null);
    
    public abstract void GetAppRequests(System.Action inOnDone);
    
    public abstract void DeleteMessage(SocialMessage inMessage);
    #endregion
    
    #region Like-related methods
    public abstract void DoesLike(string inID, System.Action< bool > inOnDoesLike, bool inShouldSendToFacebookIfNot);
    
    public abstract void SendUserToLike(string inProfileID, System.Action< bool > inOnDoesLikeResult);
    
    public abstract void SendUserToProfile(string inProfileID);
    #endregion
    
    #region leaderboard-related methods
    public abstract void ReportScore(long inScore, string inLeaderboardId);
    
    public abstract void LoadScores(System.Action inOnLoaded);
    #endregion
    
    public abstract void HandleApplicationPause(bool inIsPaused);
    #endregion
    
    #region protected methods
    /// <summary>
    /// The null check covers the case where nothing has subscribed; raising an event with no
    /// handlers would throw.
    /// </summary>
    protected void FireLoginChanged()
    {
        if (OnLoginChanged != null)
        {
            OnLoginChanged();
        }
    }

	#region UnityPlugins callbacks
	#region FB callbacks
	private void OnHideUnity(bool isGameShown)
	{
		Debug.Log("Is game showing? " + isGameShown);
	}
	#endregion
	#endregion
	#endregion
	
	#region ISocialServicesProvider implementation
	public void ShowManualSignInRequest()
	{
	}

	/// <summary>
	/// Takes no permissions, so it only logs an error; actual login goes through
	/// LoginWithPermissions or LoginWithAllPermissions.
	/// </summary>
	public void SignIn()
	{
		Debug.LogError("For Facebook, you must sign in with desired permissions...");
	}
    #endregion

    /// <summary>
    /// Returns null for a null node, including a "from" value that is not a JSON object. The Graph
    /// "name" fills both name arguments of SocialPlayer.
    /// </summary>
    protected SocialPlayer ParseSocialPlayer(JSONClass inNode)
    {
        if (inNode != null)
        {
            string playerName;
            inNode.TryGetValue("name", out playerName);
            string playerID;
            inNode.TryGetValue("id", out playerID);
            return new SocialPlayer(playerID, playerName, playerName, true, this);
        }
        return null;
    }
    
    /// <summary>
    /// A request without a parsable "from" sender yields null, and callers must handle that.
    /// </summary>
    protected SocialMessage ParseSocialMessage(JSONClass inMessageObject)
    {
        string messageId;
        inMessageObject.TryGetValue("id", out messageId);
        
        SocialPlayer senderPlayer = null;
        JSONNode fromNode;
        if (inMessageObject.TryGetValue("from", out fromNode))
        {
            senderPlayer = ParseSocialPlayer(fromNode as JSONClass);
        }
        
        if (senderPlayer != null)
        {
            string serverData;
            string createdTimeStr;
            string messageBody;
            string subject;
            inMessageObject.TryGetValue("title", out subject);
            inMessageObject.TryGetValue("message", out messageBody);
            inMessageObject.TryGetValue("data", out serverData);
            DateTime newDateTime;
            // If "created_time" is missing, the date is default(DateTime); if it is present but
            // unparseable, DateTime.TryParse also leaves DateTime.MinValue.
            if (inMessageObject.TryGetValue("created_time", out createdTimeStr))
            {
                DateTime.TryParse(createdTimeStr, out newDateTime);
            }
            else
            {
                newDateTime = new DateTime();
            }
            return new SocialMessage(messageId, senderPlayer, subject, messageBody, serverData, newDateTime);
        }
        return null;
    }
    #endregion

    /// <summary>
    /// Splits the text after the first '?' on '&amp;' and '=', and URL-unescapes each part. For
    /// example, "x?a=1&amp;b=%20" gives {a:"1", b:" "}. Pieces without exactly one '=' are skipped,
    /// a repeated key keeps its last value, and a URL with no '?' gives an empty map.
    /// </summary>
    private Dictionary<String, string> ParseQueryString(string inFullURL)
    {
        Dictionary<string, string> map = new Dictionary<string, string>();
        int index = inFullURL.IndexOf('?');
        if (index != -1)
        {
            string query = inFullURL.Substring(index + 1);
            string[] components = query.Split('&');
            foreach (string component in components)
            {
                string[] componentParts = component.Split('=');
                if (componentParts.Length == 2)
                {
                    var param = UnityEngine.WWW.UnEscapeURL(componentParts[0]);
                    var val = UnityEngine.WWW.UnEscapeURL(componentParts[1]);
                    map[param] = val;
                }
            }
        }
        return map;
    }

    #region user-defined methods
    /// <summary>
    /// Returns false with outHighScore 0 until a leaderboard has loaded; otherwise the lookup is
    /// left to the leaderboard.
    /// </summary>
    public bool TryGetHighScore(string inPlayerID, out long outHighScore)
    {
        if (_Leaderboard != null)
        {
            return _Leaderboard.TryGetScoreByID(inPlayerID, out outHighScore);
        }
        else
        {
            outHighScore = 0;
            return false;
        }
    }

    /// <summary>
    /// Only the default leaderboard is backed by Facebook scores. Any other ID completes at once
    /// without loading, so the caller's callback still runs.
    /// </summary>
    public void UpdateLeaderboard(string inLeaderboardId, System.Action inOnUpdated)
    {
        if (DefaultLeaderboardId == inLeaderboardId)
        {
            LoadScores(inOnUpdated);
        }
        else if (inOnUpdated != null)
        {
            inOnUpdated();
        }
    }

    #region ileaderboardprovider implementation
    /// <summary>
    /// This counts every loaded entry, including the current user's own entry.
    /// </summary>
    public int FriendCount { get { return _Leaderboard != null ? _Leaderboard.Entries.Count : 0; }}

    /// <summary>
    /// Appends to the caller's list rather than replacing it, and skips the entry whose ID matches
    /// _UserID.
    /// </summary>
    public void AddSocialPlayersToList(List< SocialPlayer > inSocialPlayers)
    {
        if (_Leaderboard != null)
        {
            foreach (LeaderboardEntry entry in _Leaderboard.Entries)
            {
                if (entry.ID != _UserID)
                {
                    SocialPlayer player = new SocialPlayer(entry.ID, entry.Name, entry.Name, true, this);
                    inSocialPlayers.Add(player);
                }
            }
        }
        else
        {
            Debug.Log("Leaderboard is null, so not loading players");
        }
    }

    /// <summary>
    /// Returns null for any non-default ID and whenever the user is not signed in, even if scores
    /// were loaded earlier.
    /// </summary>
    public Leaderboard GetLeaderboard(string inLeaderboardId)
    {
        if (DefaultLeaderboardId == inLeaderboardId && IsSignedIn)
        {
            return _Leaderboard;
        }
        return null;
    }
    #endregion

    #region ipersonprovider implementation
    public string PlayerName { get { return _UserName; } }
    
    public string PlayerID { get { return _UserID; } }
    
    public int LeaderboardPriority { get { return 2; } }
    #endregion

    /// <summary>
    /// Photos are stored under the app's persistent data folder as "FB" plus the ID plus ".png".
    /// For example, ID "123" maps to ".../FB123.png".
    /// </summary>
    protected string GetPlayerPhotoPath(string inPlayerID)
    {
        return System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "FB" + inPlayerID + ".png");
    }

    public string GetCachedPhotoURL(string inPlayerID)
    {
        if (DoesPhotoExistForPlayer(inPlayerID))
        {
            return "file://" + GetPlayerPhotoPath(inPlayerID);
        }
        else
        {
            return DefaultSocialServicesProvider.Instance.GetDefaultPhotoURLForPlayer(inPlayerID);
        }
    }

    /// <summary>
    /// Facebook has no global leaderboard screen here, so this always returns false.
    /// </summary>
    public bool ShowGlobalLeaderboard(string inLeaderboardId)
    {
        return false;
    }

    #region isocialservicesprovider implementation
    public bool DoesSupportGifting { get { return true; } }

    public bool ShouldShrinkName { get { return true; } }

	public ISocialServicesProvider SocialServicesProvider { get { return this; } }
    #endregion

    /// <summary>
    /// Checks only whether the file exists; it does not check whether the image is valid.
    /// </summary>
    protected bool DoesPhotoExistForPlayer(string inPlayerID)
    {
        return System.IO.File.Exists(GetPlayerPhotoPath(inPlayerID));
    }

    #region isocialservicesprovider implementation
    public string GetIconSpriteName()
    {
        return "FacebookIcon";
    }
    #endregion
    #endregion
}

/// <summary>
/// Used when the build config turns Facebook off. Every member is a no-op and no callback is ever
/// invoked, so callers that wait for a result get nothing back. IsSignedIn is always false.
/// </summary>
public class NORVEVOFacebookManagerDummy: NORVEVOFacebookManager
{
    #region constructor
    public NORVEVOFacebookManagerDummy()
    {
    }
    #endregion
    
    #region properties
    public override bool IsSignedIn
    {
        get
        {
            return false;
        }
    }
    
    public override string AccessToken
    {
        get
        {
            return string.Empty;
        }
    }
    #endregion
    
    #region methods
    #region subclass overrides
    #region login-related methods
    public override void CacheUserInfo() { }
    
    public override void SignOut() { }
    
    public override void LoginWithAllPermissions(string[] inAllPermissions, System.Action inOnLoginSuccess, System.Action< string > inOnLoginFail) { }
    
    public override void LoginWithPermissions(string[] inDesiredReadPermissions, string[] inDesiredPostPermissions, System.Action inOnLoginSuccess, System.Action< string > inOnLoginFail) { }
    #endregion
    
    #region message related methods
    public override void SendMessage(SocialMessage inMessage, System.Action< bool, SocialMessage > inOnSocialMessage) { }
    
    public override void SendMessageToMany(SocialMessage inMessage, List< SocialPlayer > inRecipients, System.Action< bool, SocialMessage, List< SocialPlayer > > inOnSocialMessage) { }
    
    public override void InviteFriends(System.Action< string, int > inOnFriendsInvited, string inData) { }
    
    public override void GetAppRequests(System.Action inOnDone) { }
    
    public override void DeleteMessage(SocialMessage inMessage) { }
    #endregion
    
    #region Like-related methods
    public override void DoesLike(string inID, System.Action< bool > inOnDoesLike, bool inShouldSendToFacebookIfNot) { }
    
    public override void SendUserToLike(string inProfileID, System.Action< bool > inOnDoesLikeResult) { }
    
    public override void SendUserToProfile(string inProfileID) { }
    #endregion
    
    #region leaderboard-related methods
    public override void ReportScore(long inScore, string inLeaderboardId) { }
    
    public override void LoadScores(System.Action inOnLoaded) { }
    #endregion
    
    public override void HandleApplicationPause(bool inIsPaused) { }
    #endregion
    #endregion
}
