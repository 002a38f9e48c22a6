/*
 * Implements the Facebook manager on top of the Unity Facebook SDK (FB). The constructor starts
 * FB.Init. When init completes, the class marks itself ready, caches the user profile if a session
 * exists and runs any score loads queued while it waited. Login works in two stages: read
 * permissions first, then post permissions on the next frame, and the success callback fires only
 * after the second stage. Loading scores rebuilds the shared leaderboard and then fetches each
 * player's photo, one request after another, into the disk cache. The like check may send the user
 * to the fan page; the result is re-checked once when the app resumes through
 * HandleApplicationPause.
 */
#define ALLOW_LOGGING

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;

public class NORVEVOFacebookManagerFacebook : NORVEVOFacebookManager
{
    #region constructor/destructor
    public NORVEVOFacebookManagerFacebook()
    {
        Init();
    }
    #endregion
    
    #region subclass overrides
    #region properties
    public override bool IsSignedIn
    {
        get
        {
            // Stays false until OnInitComplete has run, even if the SDK already holds a session.
            return _IsInitted && FB.IsLoggedIn;
        }
    }
    
    public override string AccessToken
    {
        get
        {
            return FB.AccessToken;
        }
    }
    #endregion
    #endregion
    
    #region methods
    public void EnsureLoaded() { }

    #region add facebook callbacks
    /// <summary>
    /// FB.Init is asynchronous; OnInitComplete runs later and sets _IsInitted, so work that needs
    /// the SDK must wait for that flag or queue on _OnInitted.
    /// </summary>
    private void Init()
    {
        if (!_IsInitted)
        {
            FB.Init(OnInitComplete, OnHideUnity, null);
        }
    }
    
    private void OnInitComplete()
    {
        Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
        // Set before the queued actions run, so a deferred LoadScores sees the SDK as ready and
        // makes its request instead of queueing itself again.
        _IsInitted = true;
        
        if (_IsInitted)
        {
            FB.ActivateApp();
            
            if (FB.IsLoggedIn)
            {
                CacheUserInfo();
            }
            
            if (_OnInitted != null)
            {
                // Every action queued while init was pending runs here, in the order it was added.
                // The event is cleared afterwards, so each one runs only once.
                _OnInitted();
                _OnInitted = null;
            }
        }
        
        // Raised after every init, logged in or not, so listeners can refresh their sign-in state.
        FireLoginChanged();
    }
    
    /// <summary>
    /// Collects work that must wait for SDK init, which at present is deferred LoadScores calls.
    /// </summary>
    private event System.Action _OnInitted;

    private void OnHideUnity(bool isGameShown)
    {
        Debug.Log("Is game showing? " + isGameShown);
    }
    #endregion

    /// <summary>
    /// Used for logging. With no error, a response with Text "{}" gives "Text: '{}'"; otherwise
    /// only the error is shown.
    /// </summary>
    private string Stringify(FBResult inResponse)
    {
        if (string.IsNullOrEmpty(inResponse.Error))
        {
            return "Text: '" + inResponse.Text + "'";
        }
        return "Error: '" + inResponse.Error + "'";
    }

    #region user-facing methods
    /// <summary>
    /// Caches the user info.
    /// </summary>
    public override void CacheUserInfo()
    {
        // Reads the logged-in user's profile from the Graph "/me" node; OnCacheUserInfo stores the
        // result.
        string queryString = "/me";
        FB.API(queryString, Facebook.HttpMethod.GET, OnCacheUserInfo, (Dictionary<string, string>)null);
    }
    
    /// <summary>
    /// _UserID comes from "id", while _UserName takes first_name, not the full "name". All of these
    /// fields are handed to the persistent player data.
    /// </summary>
    private void OnCacheUserInfo(FBResult inResponse)
    {
        Debug.Log("OnCacheUserInfo: " + Stringify(inResponse));
        if (string.IsNullOrEmpty(inResponse.Error))
        {
            JSONClass userJson = JSON.Parse(inResponse.Text, "CacheUserInfo") as JSONClass;
            if (userJson != null)
            {
                string name;
                userJson.TryGetValue("name", out name);
                userJson.TryGetValue("id", out _UserID);
                string firstName;
                userJson.TryGetValue("first_name", out firstName);
                string gender;
                userJson.TryGetValue("gender", out gender);
                string lastName;
                userJson.TryGetValue("last_name", out lastName);
                string email;
                userJson.TryGetValue("email", out email);
                
                _UserName = firstName;
                PersistentPlayerData.Instance.SetFacebookData(_UserID, _UserName, firstName, lastName, gender, email);
            }
        }
        
        // The deep-link check and the leaderboard refresh run even when the profile request
        // failed.
        HandleDeepLink();
        
        PlatformServices.Instance.LeaderboardManager.UpdateLeaderboard(MaxAxeGame.ScoreLeaderboardName);
    }

    #region deep linking
    public void HandleDeepLink()
    {
        // The deep-link result is only logged by ParseDeepLink; nothing acts on it.
        FB.GetDeepLink(ParseDeepLink);
    }
    
    private void ParseDeepLink(FBResult inResult)
    {
        Debug.Log("Deep link result: " + Stringify(inResult));
    }
    #endregion

    /// <summary>
    /// Ends the SDK session and notifies listeners. The leaderboard is emptied the next time
    /// LoadScores runs while logged out.
    /// </summary>
    public override void SignOut()
    {
        FB.Logout();
        FireLoginChanged();
    }
    #endregion

    #region login methods
    private void SendConnectedEvent()
    {
        // Sends an analytics event carrying the player's current level, on each successful login
        // that reaches a logged-in state.
        Analytics.Instance.SendEvent("FacebookConnect", "Level", PersistentPlayerData.Instance.PlayerLevelNum);
    }

    /// <summary>
    /// Requests every permission in one login. _UserID is taken from FB.UserId before the error
    /// check. With no error, inOnLoginSuccess runs even if FB.IsLoggedIn is false, but only a
    /// logged-in result sends the connect event and caches the profile. Neither callback is
    /// null-checked, so callers must pass both.
    /// </summary>
    public override void LoginWithAllPermissions(string[] inAllPermissions, System.Action inOnLoginSuccess, System.Action< string > inOnLoginFail)
    {
        string permissionsList = GetPermissionsString(inAllPermissions);
        FB.Login(permissionsList, (FBResult inResponse) =>
        {
            Debug.Log("Facebook All Login Response: " + Stringify(inResponse));
            _UserID = FB.UserId;
            if (string.IsNullOrEmpty(inResponse.Error))
            {
                if (FB.IsLoggedIn)
                {
                    SendConnectedEvent();
                    CacheUserInfo();
                }
                FireLoginChanged();
                inOnLoginSuccess();
            }
            else
            {
                inOnLoginFail(inResponse.Error);
            }
        }
        );
    }

    /// <summary>
    /// Stage one requests read permissions only; OnReadLoginReponse then asks for the post
    /// permissions and decides which callback runs.
    /// </summary>
    public override void LoginWithPermissions(string[] inDesiredReadPermissions, string[] inDesiredPostPermissions, System.Action inOnLoginSuccess, System.Action< string > inOnLoginFail)
    {
        string permissionsList = GetPermissionsString(inDesiredReadPermissions);
        FB.Login(permissionsList, (FBResult inResponse) =>
        {
            OnReadLoginReponse(inResponse, inDesiredPostPermissions, inOnLoginSuccess, inOnLoginFail);
        }
        );
    }
    #endregion

    #region gifting methods
    /// <summary>
    /// SendRez maps to Send; InviteToPlay and RequestRez map to AskFor; every other type gives
    /// null.
    /// </summary>
    private Facebook.OGActionType GetActionTypeFromMessage(SocialMessage inMessage)
    {
        switch (inMessage.Type)
        {
            case SocialMessage.MessageType.SendRez:
                return Facebook.OGActionType.Send;
            case SocialMessage.MessageType.InviteToPlay:
            case SocialMessage.MessageType.RequestRez:
                return Facebook.OGActionType.AskFor;
            default:
                return null;
        }
    }

    /// <summary>
    /// Sends an app request to the message's single recipient, with the message's data and title
    /// attached. The outcome is decided in HandleSendSocialMessageResponse.
    /// </summary>
    public override void SendMessage(SocialMessage inMessage, System.Action< bool, SocialMessage > inOnSocialMessage)
    {
        string[] recipients = new string[] { inMessage.Recipient.ID };
        FB.AppRequest(inMessage.Message, recipients, null, null, null, inMessage.Data, inMessage.Title, (FBResult inResult) =>
        {
            HandleSendSocialMessageResponse(inResult, inMessage, inOnSocialMessage);
        });
    }
    
    public override void SendMessageToMany(SocialMessage inMessage, List< SocialPlayer > inRecipients, System.Action< bool, SocialMessage, List< SocialPlayer > > inOnSocialMessage)
    {
        // The space-separated ID string is built only for the log line; the SDK receives the
        // playerIDs array, in the same order as inRecipients.
        string allplayersStr = string.Empty;
        string[] playerIDs = new string[inRecipients.Count];
        for (int i = 0; i < playerIDs.Length; i++)
        {
            playerIDs[i] = inRecipients[i].ID;
            allplayersStr += playerIDs[i] + " ";
        }
        
        Debug.Log("NORVEVO says, Send to: " + allplayersStr);

        FB.AppRequest(inMessage.Message, playerIDs, null, null, null, inMessage.Data, inMessage.Title, (FBResult inResult) =>
        {
            HandleSendSocialMessageToManyResponse(inResult, inMessage, inRecipients, inOnSocialMessage);
        });
    }

    /// <summary>
    /// No recipient array is passed. How many people were invited is read back from the response's
    /// "to" list in HandleInviteFriendsResponse.
    /// </summary>
    public override void InviteFriends(System.Action< string, int > inOnFriendsInvited, string inData)
    {
        FB.AppRequest("Come play Max Axe!", null, null, null, null, inData, "Invite Friends!", (FBResult inResult) =>
        {
            HandleInviteFriendsResponse(inResult, inOnFriendsInvited);
        });
    }
    
    /// <summary>
    /// Fetches the user's pending app requests; HandleAppRequestsResponse parses each one and
    /// forwards it, and inOnDone runs whether or not the request succeeded.
    /// </summary>
    public override void GetAppRequests(System.Action inOnDone)
    {
        FB.API("me/apprequests", Facebook.HttpMethod.GET, (FBResult inFBResult) => {
            HandleAppRequestsResponse(inFBResult, inOnDone);
        }, (Dictionary<string, string>)null);
    }

    /// <summary>
    /// Deletes the request by its Graph ID. The result is only logged, and the caller gets no
    /// callback.
    /// </summary>
    public override void DeleteMessage(SocialMessage inMessage)
    {
        FB.API(inMessage.MessageId, Facebook.HttpMethod.DELETE, (FBResult inDeleteResult) =>
        {
            Debug.Log("Deleting message with ID " + inMessage.MessageId + " result: " + Stringify(inDeleteResult));
        }, (Dictionary<string, string>)null);
    }
    #endregion

    #region like methods
    public override void DoesLike(string inID, System.Action< bool > inOnDoesLike, bool inShouldSendToFacebookIfNot)
    {
        // This asks whether the user's likes include that target. For example, inID "42" gives
        // "/me?fields=likes.target_id(42)".
        string path = string.Format("/me?fields=likes.target_id({0})", inID);
        Debug.Log("doing Like check with path: " + path);
        FB.API(path, Facebook.HttpMethod.GET, (FBResult inResponse) => {
            ParseLikeResult(inResponse, inOnDoesLike, inShouldSendToFacebookIfNot);
        }, (Dictionary<string, string>)null);
    }
    
    /// <summary>
    /// Counts as a like only when the response has no error and "likes.data" is a non-empty array.
    /// Otherwise, if inShouldSendToFacebookIfNot is set, the user is sent to the fan page
    /// (FanPageFacebookID, not inID), and the callback is kept for the re-check on resume.
    /// </summary>
    protected void ParseLikeResult(FBResult inResponse, System.Action< bool > inOnDoesLike, bool inShouldSendToFacebookIfNot)
    {
        bool doesLike = false;

        Debug.Log("Facebook Like Response: " + Stringify(inResponse));
        if (string.IsNullOrEmpty(inResponse.Error))
        {
            JSONNode root = JSON.Parse(inResponse.Text, "FBLikeResult");
            JSONNode likesNode;
            if (root.AsObject.TryGetValue("likes", out likesNode))
            {
                JSONNode dataNode;
                likesNode.AsObject.TryGetValue("data", out dataNode);
                if (dataNode.AsArray != null && dataNode.AsArray.Count > 0)
                {
                    doesLike = true;
                }
            }
        }
        if (doesLike)
        {
            inOnDoesLike(true);
        }
        else if (inShouldSendToFacebookIfNot)
        {
            NORVEVOFacebookManager.Instance.SendUserToLike(NORVEVOFacebookManager.FanPageFacebookID, inOnDoesLike);
        }
        else
        {
            inOnDoesLike(false);
        }
    }

    /// <summary>
    /// Remembers the callback and the profile so that HandleApplicationPause can re-check the like
    /// when the user comes back to the app; a newer call replaces an older pending one.
    /// </summary>
    public override void SendUserToLike(string inProfileID, System.Action< bool > inOnDoesLikeResult)
    {
        _OnDoesLikeResult = inOnDoesLikeResult;
        _WaitingTolikeProfileID = inProfileID;
        SendUserToProfile(inProfileID);
    }

    public override void SendUserToProfile(string inProfileID)
    {
        string fullUrl = "fb://profile/" + inProfileID;
        if (NORVEVOUtils.CanOpenURL(fullUrl))
        {
            UnityEngine.Application.OpenURL(fullUrl);
        }
        else
        {
            UnityEngine.Application.OpenURL("http://www.facebook.com/" + inProfileID);
        }
    }
    #endregion

    #region leaderboard methods
    /// <summary>
    /// Scores are posted only for the default leaderboard and only while logged in; other calls are
    /// dropped without any callback.
    /// </summary>
    public override void ReportScore(long inScore, string inLeaderboardId)
    {
        if (FB.IsLoggedIn && inLeaderboardId == DefaultLeaderboardId)
        {
            ReportScoreInternal(inScore, null);
        }
    }

    /// <summary>
    /// Photos are fetched one at a time: each request's handler calls this again, and IDs already
    /// cached on disk are skipped by recursing straight to the next one.
    /// </summary>
    private void LoadNextPlayerPhoto()
    {
        if (_PlayerPhotosToLoad.Count > 0)
        {
            string playerId = _PlayerPhotosToLoad.Dequeue();
            if (!DoesPhotoExistForPlayer(playerId))
            {
                // Asks the Graph picture endpoint for a 128x128 image.
                string queryRq = playerId + "/picture?width=128&height=128";
                Debug.Log("Loading photo for " + playerId + " from url " + queryRq);
                FB.API(queryRq, Facebook.HttpMethod.GET, (FBResult inResult) => {
                    HandlePhotoLoaded(inResult, playerId);
                }, (Dictionary<string, string>)null);
            }
            else
            {
                Debug.Log("already have photo for player: " + playerId + " at " + GetPlayerPhotoPath(playerId));
                LoadNextPlayerPhoto();
            }
        }
    }

    /// <summary>
    /// Saves the texture as a PNG at the player's cache path. The queue moves on even after an
    /// error, so one failed photo does not stop the rest.
    /// </summary>
    private void HandlePhotoLoaded(FBResult inResult, string inPlayerId)
    {
        if (!string.IsNullOrEmpty(inResult.Error))
        {
            Debug.Log("Error loading photo: " + inResult.Error);
        }
        else if (inResult.Texture)
        {
            string path = GetPlayerPhotoPath(inPlayerId);
            byte[] imageBytes = inResult.Texture.EncodeToPNG();
            Debug.Log("Saving size " + imageBytes.Length + " to path: " + path);
            Utils.WriteAllBytes(path, imageBytes);
        }
        LoadNextPlayerPhoto();
    }

    /// <summary>
    /// Success requires no error, a response that parses as a JSON object, and a "cancelled" value
    /// that reads false; any other outcome reports false. The callback is optional.
    /// </summary>
    protected void HandleSendSocialMessageResponse(FBResult inResponse, SocialMessage inSocialMessage, System.Action< bool, SocialMessage > inOnSocialMessage)
    {
        Debug.Log("Send Social Message Response: " + Stringify(inResponse));
        bool success = false;
        if (string.IsNullOrEmpty(inResponse.Error))
        {
            JSONClass userJson = JSON.Parse(inResponse.Text, "HandleSendSocialMessageResponse") as JSONClass;
            if (userJson != null)
            {
                bool wasCancel;
                userJson.TryGetValue("cancelled", out wasCancel);
                success = !wasCancel;
            }
        }
        if (inOnSocialMessage != null)
        {
            inOnSocialMessage(success, inSocialMessage);
        }
    }
    
    /// <summary>
    /// Uses the same success rule as the single-recipient handler, and hands the recipient list
    /// back unchanged.
    /// </summary>
    protected void HandleSendSocialMessageToManyResponse(FBResult inResponse, SocialMessage inSocialMessage, List< SocialPlayer > inRecipients, System.Action< bool, SocialMessage, List< SocialPlayer > > inOnSocialMessage)
    {
        Debug.Log("Send Social Message To Many Response: " + Stringify(inResponse));
        bool success = false;
        if (string.IsNullOrEmpty(inResponse.Error))
        {
            JSONClass userJson = JSON.Parse(inResponse.Text, "HandleSendSocialMessageToManyResponse") as JSONClass;
            if (userJson != null)
            {
                bool wasCancel;
                userJson.TryGetValue("cancelled", out wasCancel);
                success = !wasCancel;
            }
        }
        if (inOnSocialMessage != null)
        {
            inOnSocialMessage(success, inSocialMessage, inRecipients);
        }
    }
    
    /// <summary>
    /// The count is the length of the response's "to" array. For example, "to":["1","2"] gives 2,
    /// and each of those users is recorded in the sent-message tracker as a RequestRez. The SDK
    /// error, or an empty or null value, is passed through to the callback.
    /// </summary>
    protected void HandleInviteFriendsResponse(FBResult inResponse, System.Action< string, int > inOnFriendsInvited)
    {
        int numInvitesSent = 0;
        Debug.Log("Facebook Invite Response: " + Stringify(inResponse));
        if (string.IsNullOrEmpty(inResponse.Error))
        {
            JSONNode root = JSON.Parse(inResponse.Text, "FBInviteResult");
            JSONNode toNode;
            JSONClass rootClass = root.AsObject;
            if (rootClass != null && rootClass.TryGetValue("to", out toNode))
            {
                JSONArray ids = toNode.AsArray;
                if (ids != null)
                {
                    int sentTotal = ids.Count;
                    for (int i = 0; i < sentTotal; i++)
                    {
                        numInvitesSent ++;
                        PersistentPlayerData.Instance.SentMessageTracker.RememberMessagingUser((string)ids[i], SocialMessage.MessageType.RequestRez);
                    }
                }
            }
        }
        Debug.Log("invited Count: " + numInvitesSent);
        
        if (inOnFriendsInvited != null)
        {
            inOnFriendsInvited(inResponse.Error, numInvitesSent);
        }
    }
    
    /// <summary>
    /// Each object in "data" is turned into a SocialMessage and handed to the message manager;
    /// entries that are not objects are skipped.
    /// </summary>
    private void HandleAppRequestsResponse(FBResult inResponse, System.Action inOnDone)
    {
        if (!string.IsNullOrEmpty(inResponse.Error))
        {
            Debug.Log("Error fetching requests: " + inResponse.Error);
        }
        else
        {
            Debug.Log("Requests: " + inResponse.Text);
            JSONClass root = JSON.Parse(inResponse.Text, "FBAppRequestsResponse") as JSONClass;
            JSONArray data;
            if (root != null && root.TryGetValue("data", out data))
            {
                foreach (JSONNode node in data)
                {
                    JSONClass messageObject = node as JSONClass;
                    if (messageObject != null)
                    {
                        SocialMessage message = ParseSocialMessage(messageObject);
                        
                        SocialMessageManager.Instance.ReceiveMessage(message);
                    }
                }
            }
        }
        
        if (inOnDone != null)
        {
            inOnDone();
        }
    }
    
    /// <summary>
    /// The photo queue is replaced on every call, so photos still pending from an earlier load are
    /// dropped. The leaderboard is rebuilt only when there is no error; otherwise the previous one
    /// stays in place.
    /// </summary>
    protected void OnLoadScores(FBResult inResponse, System.Action inOnLoaded)
    {
        Debug.Log("LoadScores: " + Stringify(inResponse));
        _PlayerPhotosToLoad = new Queue<string>();
        if (string.IsNullOrEmpty(inResponse.Error))
        {
            _Leaderboard = new Leaderboard(DefaultLeaderboardId);
            JSONClass root = JSON.Parse(inResponse.Text, "FacebookLoadScores").AsObject;
            JSONNode dataNode;
            if (root != null && root.TryGetValue("data", out dataNode))
            {
                JSONArray entries = dataNode.AsArray;
                if (entries != null)
                {
                    // Ranks count only the entries that are added. If entry A is valid, B has no
                    // user and C is valid, A gets rank 1 and C gets rank 2.
                    int i = 1;
                    foreach (JSONNode dataEntryNode in entries)
                    {
                        JSONClass dataEntryObj = dataEntryNode.AsObject;
                        JSONNode scoreNode;
                        if (dataEntryObj.TryGetValue("score", out scoreNode))
                        {
                            long actualScore = scoreNode.AsLong;
                            JSONNode userNode;
                            if (dataEntryObj.TryGetValue("user", out userNode))
                            {
                                JSONClass userObj = userNode.AsObject;
                                string userName;
                                string userId;
                                if (userObj != null && userObj.TryGetValue("name", out userName) && userObj.TryGetValue("id", out userId))
                                {
                                    _PlayerPhotosToLoad.Enqueue(userId);
                                    // The display score uses "n0" formatting, for example 12345
                                    // shown as "12,345" in cultures that use a comma separator.
                                    _Leaderboard.Add(new LeaderboardEntry(this, userId, userName, actualScore, actualScore.ToString("n0"), i++));
                                }
                            }
                        }
                    }
                }
            }
        }
        
        // The caller is notified before any photo loads, so photos may still be missing when the
        // leaderboard first displays.
        if (inOnLoaded != null)
        {
            inOnLoaded();
        }
        LoadNextPlayerPhoto();
    }
    
    /// <summary>
    /// Before init, the call is queued on _OnInitted and retried. After init, a logged-in user gets
    /// the app's score list; otherwise any leaderboard is emptied and inOnLoaded still runs.
    /// </summary>
    public override void LoadScores(System.Action inOnLoaded)
    {
        if (_IsInitted)
        {
            if (FB.IsLoggedIn)
            {
                // For example, with AppID "99" the path is "/99/scores?fields=user,score".
                FB.API("/" + AppID + "/scores?fields=user,score", Facebook.HttpMethod.GET, (FBResult inResponse) => {
                    OnLoadScores(inResponse, inOnLoaded);
                }, (Dictionary<string, string>)null);
            }
            else
            {
                if (_Leaderboard != null)
                {
                    _Leaderboard.Clear();
                }
                if (inOnLoaded != null)
                {
                    inOnLoaded();
                }
            }
        }
        else
        {
            _OnInitted += () => {
                LoadScores(inOnLoaded);
            };
        }
    }
    #endregion

    /// <summary>
    /// Runs only on resume while a like check is pending. The callback is cleared before the
    /// re-check so it fires once, and passing false stops a second redirect to the page.
    /// </summary>
    public override void HandleApplicationPause(bool inIsPaused)
    {
        if (!inIsPaused && _OnDoesLikeResult != null)
        {
            if (!string.IsNullOrEmpty(_WaitingTolikeProfileID))
            {
                System.Action< bool > onDoesLikeResult = _OnDoesLikeResult;
                _OnDoesLikeResult = null;
                NORVEVOFacebookManager.Instance.DoesLike(_WaitingTolikeProfileID, onDoesLikeResult, false);
            }
        }
    }
    
    private void ReportScoreInternal(long inScore, System.Action< bool > inCompletionHandler)
    {
        // The SDK takes the score as a form parameter string, for example 1500 becomes "1500".
        var parameters = new Dictionary<string, string> {
            { "score", inScore.ToString() }
        };
        
        FB.API("/me/scores", Facebook.HttpMethod.POST, (FBResult inResponse) => {
            ReportScoreCallback(inResponse, inCompletionHandler);
        }, parameters);
    }
    
    private void ReportScoreCallback(FBResult inResponse, System.Action< bool > inCompletionHandler)
    {
        Debug.Log("ReportScore: " + Stringify(inResponse));
        // Any result counts as posted except an error that contains "403", so other failures still
        // leave the flag true. The completion handler, if given, receives true only when there was
        // no error.
        _HasPostedSuccesfully = true;
        if (!string.IsNullOrEmpty(inResponse.Error) && inResponse.Error.Contains("403"))
        {
            _HasPostedSuccesfully = false;
        }
        if (inCompletionHandler != null)
        {
            inCompletionHandler(string.IsNullOrEmpty(inResponse.Error));
        }
    }
    
    private void OnReadLoginReponse(FBResult inResponse, string[] inDesiredPostPermissions, System.Action inOnLoginSucess, System.Action< string > inOnLoginFail)
    {
        Debug.Log("Facebook Read Login Response: " + Stringify(inResponse));
        // A session with an error still sends the connect event and caches the profile, but the
        // caller gets the failure callback.
        if (FB.IsLoggedIn)
        {
            SendConnectedEvent();
            CacheUserInfo();
            if (string.IsNullOrEmpty(inResponse.Error))
            {
                // The post-permission login is started one frame later, after this read response
                // has been handled. Listeners are told about the login right away, before that
                // second stage finishes.
                DelayedFunctionCaller.CallNextFrame(() =>
                {
                    string postPermissionList = GetPermissionsString(inDesiredPostPermissions);
                    Debug.Log("Going to ask for post permissions: " + postPermissionList);
                    FB.Login(postPermissionList, (FBResult inPostResponse) =>
                    {
                        Debug.Log("and now doing post login response......");
                        OnPostLoginResponse(inPostResponse, inOnLoginSucess, inOnLoginFail);
                    }
                    );
                }
                );
                FireLoginChanged();
            }
            else
            {
                inOnLoginFail(inResponse.Error);
            }
        }
        else
        {
            inOnLoginFail(inResponse.Error);
        }
    }
    
    /// <summary>
    /// inOnLoginSuccess for the two-stage login runs only here, after the post-permission request
    /// comes back without an error.
    /// </summary>
    private void OnPostLoginResponse(FBResult inResponse, System.Action inOnLoginSuccess, System.Action< string > inOnLoginFail)
    {
        Debug.Log("Facebook Post Login Response: " + Stringify(inResponse));
        if (string.IsNullOrEmpty(inResponse.Error))
        {
            inOnLoginSuccess();
        }
        else
        {
            inOnLoginFail(inResponse.Error);
        }
    }
    #endregion
    
    #region protected members
    /// <summary>
    /// Profile ID to re-check after the user is sent to like a page; set by SendUserToLike.
    /// </summary>
    private string _WaitingTolikeProfileID;
    /// <summary>
    /// Pending like callback; HandleApplicationPause clears it before calling it, so it runs at
    /// most once.
    /// </summary>
    private System.Action< bool > _OnDoesLikeResult;
    /// <summary>
    /// IDs whose photos are still waiting to be fetched; OnLoadScores replaces it, so
    /// LoadNextPlayerPhoto must not run before the first load.
    /// </summary>
    private Queue<string> _PlayerPhotosToLoad;
    #endregion
}
