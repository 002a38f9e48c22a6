/*
 * Bridges the game to the Propeller SDK for multiplayer matches, tournaments, challenges and
 * virtual goods. The singleton constructor creates a persistent "PropellerSDK" GameObject,
 * configures and initializes the SDK, and attaches PropellerEventCatcher, which forwards SDK
 * messages back into the Handle methods here. ShowUI and SubmitGameResults each store a single
 * callback and launch the SDK. The listener overrides then record or clear the current match and
 * fire that callback once. Game code learns about challenge counts, tournament info and virtual
 * goods through the events declared here.
 */
#define ALLOW_LOGGING
using System.Collections.Generic;
using System;
using SimpleJSON;
using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// I am a wrapper around the Propeller SDK functionality.  I handle communication.
/// </summary>
public class MultiplayerManager : PropellerSDKListener
{
	static private MultiplayerManager _Instance = null;
    /// <summary>
    /// Match details parsed from the SDK's string dictionary. Fields absent from the data keep
    /// their defaults, so without "paramsJSON" the round and seed are 0, both flags are false, and
    /// the opponent name and avatar are null.
    /// </summary>
    public class Match
    {
        public string TournamentId = null;
        public string MatchId = null;
        public int RoundIndex = 0;
        public bool DoesAllowAds;
        public bool IsFairPlay;
        public long Seed = 0;
        public string SourcePlayerName;
        public string SourcePlayerIconURL;

        public Match(Dictionary<string, string> inMatchData)
        {
            // Dictionary.TryGetValue sets the out field to null when the key is absent.
            inMatchData.TryGetValue("tournamentID", out TournamentId);
            inMatchData.TryGetValue("matchID", out MatchId);

            string paramJSON;
            if (inMatchData.TryGetValue("paramsJSON", out paramJSON)) {
                // The round, ad permission, fair play flag and seed come from the nested JSON in
                // "paramsJSON", and the opponent's name and avatar URL come from its "them"
                // object.
                JSONClass jsonNode = JSON.Parse(paramJSON, "Propeller SDK Match") as JSONClass;
                jsonNode.TryGetValue<int>("round", out RoundIndex);
                jsonNode.TryGetValue<bool>("adsAllowed", out DoesAllowAds);
                jsonNode.TryGetValue<bool>("fairPlay", out IsFairPlay);
                jsonNode.TryGetValue<long>("seed", out Seed);
                JSONClass otherPlayerJSON;
                if (jsonNode.TryGetValue<JSONClass>("them", out otherPlayerJSON)) {
                    otherPlayerJSON.TryGetValue<string>("name", out SourcePlayerName);
                    otherPlayerJSON.TryGetValue<string>("avatar", out SourcePlayerIconURL);
                }
            }
        }

        /// <summary>
        /// Multi-line text used when logging a match.
        /// </summary>
        public override string ToString()
        {
            return "TournamentId: " + TournamentId + "\nMatchId: " + MatchId + "\nRoundIndex: " + RoundIndex + "\nSourcePlayerName: " + SourcePlayerName + "\nSourcePlayerIconURL: " + SourcePlayerIconURL + "\nDoesAllowAds: " + DoesAllowAds + "\nIsFairPlay: " + IsFairPlay + "\nSeed: " + Seed;
        }
    }

    /// <summary>
    /// Keeps only a printable form of the tournament data, built once at construction.
    /// </summary>
    public class Tournament
    {
        private string _AllData;

        public Tournament(Dictionary<string, string> inTournamentData)
        {
            _AllData = "Tournament: " + Utils.GetStringFromDictionary<string>(inTournamentData);
        }

        public override string ToString()
        {
            return _AllData;
        }
    }

    private MultiplayerManager.Match _CurrentMatch;
    private System.Action<bool> _OnMultiplayerGameResponse;

	/// <summary>
	/// Private, so the only instance comes from Instance. DontDestroyOnLoad keeps the SDK object
	/// alive across scene loads, such as the MainMenu load in SdkCompletedWithExit.
	/// </summary>
	private MultiplayerManager()
    {
        GameObject propellerSDK = new GameObject("PropellerSDK");
        UnityEngine.Object.DontDestroyOnLoad(propellerSDK);
        PropellerSDK sdk = propellerSDK.AddComponent<PropellerSDK>();
        sdk.GameKey = "YOUR_PROPELLER_GAME_KEY";
        sdk.GameSecret = "YOUR_PROPELLER_GAME_SECRET";
        sdk.HostGameObjectName = "PropellerSDK";
        sdk.Orientation = PropellerSDK.ContentOrientation.portrait;
        // The game takes over login on both platforms only when the store is not ChinaStore.
        if(VersionInfo.Instance.PlatformAppStore != PlatformAppStore.ChinaStore){
	        sdk.AndroidGameHandleLogin = true;
	        sdk.iOSGameHandleLogin = true;
        }
        sdk.Init();
        // The catcher sits on the same GameObject that HostGameObjectName names.
        propellerSDK.AddComponent<PropellerEventCatcher>();
    }
	public static MultiplayerManager Instance
	{
		get {
			if (_Instance == null) {
				// Created on first access, so the constructor's side effects (creating the
				// GameObject and calling Init) happen at that moment.
				_Instance = new MultiplayerManager();	
			}
			return _Instance;
		}
	}

    /// <summary>
    /// Has no body; calling it through Instance runs the constructor if it has not run yet.
    /// </summary>
    public void EnsureLoaded()
    {
    }

    public MultiplayerManager.Match CurrentMatch
    {
        get { return _CurrentMatch; }
    }

    /// <summary>
    /// This call should show the main Multiplayer menu.
    /// inOnMultiplayerGameResponse is a callback that will be fired when the user exits the multiplayer menu.
    /// Send true, if you should start the game
    /// Send false, if you should not start the game
    /// </summary>
    public void ShowUI(System.Action<bool> inOnMultiplayerGameResponse)
    {
        // The SDK is told about the social login before launch: Facebook details when signed in,
        // otherwise null.
        if (NORVEVOFacebookManager.Instance.IsSignedIn)
        {
            SendSocialLoginResponseFromFacebook();
        }
        else
        {
            Debug.Log("**** Sending NULL to propeller for social login as a test");
            PropellerSDK.SdkSocialLoginCompleted(null);
        }

        Debug.Log("Launch!");
        
        // Replaces any callback still pending, so only the latest caller is answered.
        _OnMultiplayerGameResponse = inOnMultiplayerGameResponse;
		PropellerSDK.Launch(this);
    }

    /// <summary>
    /// Call this right before you are going to start a multiplayer match. Will prevent further multiplayer submits.
    /// </summary>
    public void ClearMultiplayerMatch()
    {
        _CurrentMatch = null;
    }

    public bool IsEnabled
    {
		get { return true; }
	}

    /// <summary>
    /// A match exists from SdkCompletedWithMatch until it is submitted or cleared.
    /// </summary>
    public bool HasMultiplayerMatch
    {
        get { return _CurrentMatch != null; }
    }

    public void SubmitGameResults(long inScore, System.Action<bool> inOnMultiplayerGameResponse)
    {
        if (_CurrentMatch != null)
        {
            Debug.Log("SubmitGameResults");
            Dictionary<string, object> matchInfo = new Dictionary<string, object>();
            matchInfo.Add("matchID", _CurrentMatch.MatchId);
            matchInfo.Add("tournamentID", _CurrentMatch.TournamentId);
            matchInfo.Add("score", inScore.ToString());
            _OnMultiplayerGameResponse = inOnMultiplayerGameResponse;
            // The match is cleared before the SDK launches, so a second submit for the same game
            // takes the else branch instead of sending again.
            _CurrentMatch = null;
            PropellerSDK.LaunchWithMatchResult(matchInfo, this);
        } else
        {
            Debug.Log("Trying to submit a multiplayer match without a multiplayer match!");
        }
    }

    #region PropellerSDKListener Callbacks
	public override void SdkCompletedWithExit ()
	{
		Debug.Log("SdkCompletedWithExit");
        // Exiting drops any match, answers the pending callback with false, and returns to the
        // MainMenu scene with MainMenuPurpose set to MainMenu.
        ClearMultiplayerMatch();
        FireMultiplayerGameResponse(false);
        PersistentPlayerData.Instance.MainMenuPurpose = MainMenuPurpose.MainMenu;
        Application.LoadLevel("MainMenu");
	}

	public override void SdkCompletedWithMatch (Dictionary<string, string> inMatchInfo)
	{
		Debug.Log("SdkCompletedWithMatch:\n" + inMatchInfo.GetStringFromDictionary());
        _CurrentMatch = new Match(inMatchInfo);
		// Seeds UnityEngine.Random from the match seed before the callback starts the game, so
		// later random draws follow that seed; the cast narrows the long to an int.
		UnityEngine.Random.seed = (int)_CurrentMatch.Seed;
        FireMultiplayerGameResponse(true);
	}

	public override void SdkFailed (string inReason)
	{
        Debug.Log("SdkFailed: " + inReason);
        // Unlike an exit, a failure leaves any current match in place.
        FireMultiplayerGameResponse(false);
	}

	public override void SdkSocialLogin (bool inShouldAllowCache)
	{
        Debug.Log("*************** SHOULD ALLOW CACHE = " + inShouldAllowCache);
		Debug.Log("SdkSocialLogin");
        if (NORVEVOFacebookManager.Instance.IsSignedIn)
        {
            SendSocialLoginResponseFromFacebook();
        }
        else
        {
            // Both the success and failure handlers answer the SDK, so it always gets a login
            // response.
            NORVEVOFacebookManager.Instance.LoginWithPermissions(NORVEVOFacebookManager.DesiredReadPermissions, NORVEVOFacebookManager.DesiredPostPermissions, HandleFacebookConnectSuccess, HandleFacebookConnectFail);
        }
	}

	public override void SdkSocialInvite (Dictionary<string, string> inInviteDetail)
	{
		Debug.Log("SdkSocialInvite: " + inInviteDetail.GetStringFromDictionary());
	}

	public override void SdkSocialShare (Dictionary<string, string> inShareDetail)
	{
		Debug.Log("SdkSocialShare: " + inShareDetail.GetStringFromDictionary());
	}
    #endregion

    public event Action<string> OnChallengeCountUpdated;
    public void HandlePropellerSDKChallengeCountUpdated(string inCount)
    {
        Debug.Log("HandlePropellerSDKChallengeCountUpdated: " + inCount);
        if (OnChallengeCountUpdated != null) OnChallengeCountUpdated(inCount);
    }

    public void SendSocialLoginResponseFromFacebook()
    {
        Debug.Log("MultiplayerManager.SendSocialLoginResponseFromFacebook");
        Dictionary<string, string> loginInfo = null;
        if(NORVEVOFacebookManager.Instance.IsSignedIn)
        {
            Debug.Log("Is Logged in when SendSocialLoginResponseFromFacebook");
            loginInfo = new Dictionary<string, string>();
            loginInfo["provider"] = "facebook";
            AddIfNotNull(loginInfo, "email", PersistentPlayerData.Instance.FacebookEmail);
            AddIfNotNull(loginInfo, "id", NORVEVOFacebookManager.Instance.PlayerID);
            AddIfNotNull(loginInfo, "token", NORVEVOFacebookManager.Instance.AccessToken);
            AddIfNotNull(loginInfo, "name", PersistentPlayerData.Instance.FacebookName);
            AddIfNotNull(loginInfo, "gender", PersistentPlayerData.Instance.FacebookGender);
        }
        // loginInfo stays null when the player is not signed in, and the SDK receives that null.
        PropellerSDK.SdkSocialLoginCompleted(loginInfo);
    }

    private void FireMultiplayerGameResponse(bool inShouldStart)
    {
        if (_OnMultiplayerGameResponse != null)
        {
            Debug.Log("Firing multiplayer response callback");
            // The field is cleared before invoking, so each stored callback fires at most once,
            // and a callback that stores a new one through ShowUI or SubmitGameResults is not
            // wiped afterwards.
            System.Action<bool> response = _OnMultiplayerGameResponse;
            _OnMultiplayerGameResponse = null;
            response(inShouldStart);
        }
        else
        {
            Debug.Log("No multiplayer response callback");
        }
    }

    private void HandleFacebookConnectSuccess()
    {
        Debug.Log("Facebook Connect Success in response to trying to connect multiplayer...");
        SendSocialLoginResponseFromFacebook();
    }

    private void HandleFacebookConnectFail(string inError)
    {
        Debug.Log("Facebook Connect Fail in response to trying to connect multiplayer: " + inError);
        SendSocialLoginResponseFromFacebook();
    }

    protected void AddIfNotNull(Dictionary<string, string> ioLoginInfo, string inKey, string inValue)
    {
        // Null and empty values are both left out rather than sent under their key.
        if (!string.IsNullOrEmpty(inValue))
        {
            ioLoginInfo[inKey] = inValue;
        }
    }

    public event Action<MultiplayerManager.Tournament> OnTournamentInfoUpdated;
    public void HandlePropellerSDKTournamentInfo(Dictionary<string, string> inTournamentInfo)
    {
        Debug.Log("HandlePropellerSDKTournamentInfo: " + inTournamentInfo.GetStringFromDictionary());
        if (OnTournamentInfoUpdated != null)
        {
            Tournament tournament = null;
            // An empty dictionary reaches listeners as a null tournament.
            if (inTournamentInfo.Count > 0)
            {
                tournament = new Tournament(inTournamentInfo);
            }
            OnTournamentInfoUpdated(tournament);    
        }
    }

    public event Action<string, List<string>> OnVirtualGoodsAvailable;
    public void HandlePropellerSDKVirtualGoodList(string inTransactionId, List<string> inVirtualGoods)
    {
        // Joined only for the log line; listeners receive the original list.
        string allVirtualGoods = string.Join(" - ", inVirtualGoods.ToArray());
        Debug.Log("HandlePropellerSDKVirtualGoodList: " + inTransactionId + " - " + allVirtualGoods);
        if (OnVirtualGoodsAvailable != null) OnVirtualGoodsAvailable(inTransactionId, inVirtualGoods);
    }

    /// <summary>
    /// Rollbacks are only logged.
    /// </summary>
    public void HandlePropellerSDKVirtualGoodRollback(string inTransactionId)
    {
        Debug.Log("HandlePropellerSDKVirtualGoodRollback: " + inTransactionId);
    }

    /// <summary>
    /// Results of the three sync calls come back through PropellerEventCatcher to the Handle
    /// methods above.
    /// </summary>
    public void SyncChallengeCounts()
    {
        PropellerSDK.SyncChallengeCounts();
    }

    public void SyncTournamentInfo()
    {
        PropellerSDK.SyncTournamentInfo();
    }

    public void SyncVirtualGoods()
    {
        PropellerSDK.SyncVirtualGoods();
    }

    public void AcknowledgeVirtualGoods(string inTransactionId, bool inConsumed)
    {
        PropellerSDK.AcknowledgeVirtualGoods(inTransactionId, inConsumed);
    }

}
