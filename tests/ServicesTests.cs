/*
 * Drives the ad, analytics, social, multiplayer and in-app purchase services against scripted
 * plug-in fakes and checks what the game does with their answers. The constructor calls Reset so
 * every test starts fresh. StoreAds rebuilds the Ads singleton for a chosen store, and Answer
 * scripts the Facebook service by request text while recording each request in _Asked. Tests raise
 * plug-in callbacks by name, then advance simulated time because several rewards and completions
 * arrive after a short delay. They then compare paused state, recorded requests, callback results
 * and token or coin counts.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ChartboostSDK;
using Store;
using TabTale.Plugins.PSDK;
using UnityEngine;
using Xunit;
using static TestGame;

public class ServicesTests
{
    /// <summary>
    /// NonPublic is included so the private static singleton field can be cleared by reflection.
    /// </summary>
    const BindingFlags Statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
    /// <summary>
    /// _Asked holds every request text the Facebook fake received, and _Results holds callback
    /// values in arrival order so whole sequences can be compared.
    /// </summary>
    readonly List<string> _Asked = new List<string>();
    readonly List<object> _Results = new List<object>();

    public ServicesTests()
    {
        // xUnit builds a new instance for each test, so this Reset runs before every test.
        Reset();
    }

    /// <summary>
    /// Tests can write JSON with single quotes; every apostrophe is turned into a double quote, so
    /// answer values cannot contain one.
    /// </summary>
    static string J(string inText) { return inText.Replace('\'', '"'); }
    /// <summary>
    /// Ads pause the game clock while a video shows, and the tests read that state here.
    /// </summary>
    static bool Paused { get { return GameClock.Instance.IsPaused; } }

    // A new Ads, for that store.
    static Ads StoreAds(PlatformAppStore inStore)
    {
        // Clearing the cached singleton makes the next Ads.Instance build a new object for the
        // platform and store set just below.
        typeof(Ads).GetField("_Instance", Statics).SetValue(null, null);
        Application.platform = RuntimePlatform.Android;
        VersionInfo.Instance.PlatformAppStore = inStore;
        return Ads.Instance;
    }
    void Answer(Dictionary<string, string> inAnswers)
    {
        // A request with no scripted answer returns null, and the login tests show the manager
        // reporting that as "Network unreachable".
        FB.Service = request => { _Asked.Add(request); string text; return inAnswers.TryGetValue(request, out text) ? J(text) : null; };
    }

    [Fact]
    public void EachStoreGetsItsAds()
    {
        // After Reset the editor provider is used; on Android the store picks the subclass, and
        // the China store gets the plain Ads class.
        Assert.IsType<AdsEditor>(Ads.Instance);
        Ads google = StoreAds(PlatformAppStore.GooglePlayStore);
        Assert.IsType<AdsGoogle>(google);
        Assert.Same(google, PlatformServices.Instance.Ads);
        Assert.IsType<AdsAmazon>(StoreAds(PlatformAppStore.AmazonAppStore));
        Assert.Equal(typeof(Ads), StoreAds(PlatformAppStore.ChinaStore).GetType());
    }

    [Fact]
    public void VideoForItemPlaysThroughTheAvailableProviderAndPaysOnlyOnSuccess()
    {
        Ads ads = StoreAds(PlatformAppStore.AmazonAppStore);
        ItemData gift = Item("GiftOfLove");
        // With no provider holding a video, the watch is refused at once and no callback is
        // queued.
        Assert.False(ads.WatchVideoForItem(ref gift, 1, e => _Results.Add(e)));

        AdColony.AvailableZones.Add("ADCOLONY_ZONE");
        Assert.True(ads.IsVideoAvailableForItem(gift));
        Assert.True(ads.WatchVideoForItem(ref gift, 1, e => _Results.Add(e)));
        Assert.Contains("ShowV4VC ADCOLONY_ZONE", AdColony.Requests);
        AdColony.OnVideoStarted();
        Assert.True(Paused);
        AdColony.OnVideoFinished();
        // A declined reward resumes the game and reports Failed, and no tokens are granted.
        AdColony.OnV4VCResult(false, "zone", 1);
        Assert.False(Paused);
        Assert.Equal(new object[] { Ads.Error.Failed }, _Results);
        Assert.Equal(0, Tokens);

        // This time the amount passed is 2 and the video succeeds, and Tokens becomes 2.
        ads.WatchVideoForItem(ref gift, 2, e => _Results.Add(e));
        AdColony.OnV4VCResult(true, "zone", 1);
        Assert.Equal(Ads.Error.Success, _Results[1]);
        Assert.Equal(2, Tokens);
    }

    [Fact]
    public void PsdkVideoMadeReadyPaysOnce()
    {
        Ads ads = StoreAds(PlatformAppStore.GooglePlayStore);
        ItemData gift = Item("GiftOfLove");
        PsdkOfflineService.AdReady = true;
        Assert.True(ads.WatchVideoForItem(ref gift, 1, e => _Results.Add(e)));
        EngineHost.RunFor(1f);
        // The first watch used up the ready ad, so a second watch is refused and only one Success
        // and one token are recorded.
        Assert.False(ads.WatchVideoForItem(ref gift, 1, e => _Results.Add(e)));
        Assert.Equal(new object[] { Ads.Error.Success }, _Results);
        Assert.Equal(1, Tokens);
    }

    [Fact]
    public void StaticAdShowsOnlyWhereOneIsCached()
    {
        Ads ads = StoreAds(PlatformAppStore.GooglePlayStore);
        GameObject menu = new GameObject("Menu");
        // Probability 1 with a 2-second delay: once the delay passes and nothing is cached yet,
        // only a cache request is made.
        ads.ShowStaticAdWithProbability(1f, "sessionStart", 2f, menu.AddComponent<DelayedFunctionCaller>());
        EngineHost.RunFor(2.1f);
        Assert.Equal(new[] { "cacheInterstitial sessionStart" }, Chartboost.Requests);

        // After the cache event for that location, ShowStaticAd issues a show request.
        Chartboost.Raise("didCacheInterstitial", CBLocation.locationFromName("sessionStart"));
        ads.ShowStaticAd("sessionStart");
        Assert.Equal("showInterstitial sessionStart", Chartboost.Requests.Last());
        // With probability 0, no request is made even after the delay has passed, so the count
        // stays at two.
        ads.ShowStaticAdWithProbability(0f, "sessionStart", 0f, menu.GetComponent<DelayedFunctionCaller>());
        EngineHost.RunFor(1f);
        Assert.Equal(2, Chartboost.Requests.Count);
    }

    [Fact]
    public void ChartboostCachesShowsAndRecachesAndReportsVideosToAds()
    {
        NORVEVOChartboost chartboost = NORVEVOChartboost.Instance;
        Assert.Equal("CHARTBOOST_APP_ID", CBSettings.Instance.androidAppId);
        CBLocation level = CBLocation.locationFromName("level");
        chartboost.CacheAd("level");
        Assert.False(chartboost.IsAdAvailable("level"));
        Chartboost.Raise("didCacheInterstitial", level);
        Assert.True(chartboost.IsAdAvailable("level"));
        // The display query answers false until SetShouldDisplayInterstitial(true) is called.
        Assert.False((bool)Chartboost.Raise("shouldDisplayInterstitial", level));
        chartboost.SetShouldDisplayInterstitial(true);
        Assert.True((bool)Chartboost.Raise("shouldDisplayInterstitial", level));
        Chartboost.Raise("didDisplayInterstitial", level);
        Assert.False(chartboost.IsAdAvailable("level"));
        // Displaying the ad marks the location unavailable and requests a new cache, which gives
        // the second cache request.
        Assert.Equal(new[] { "cacheInterstitial level", "cacheInterstitial level" }, Chartboost.Requests);

        Ads.Instance.OnMoreAppsCached += () => _Results.Add("more apps");
        chartboost.CacheMoreApps();
        // A second CacheMoreApps while the first is still pending sends no new request.
        chartboost.CacheMoreApps();
        Chartboost.Raise("didCacheMoreApps", CBLocation.Default);
        Assert.Equal(1, Chartboost.Requests.Count(r => r == "cacheMoreApps Default"));
        Assert.Equal(new object[] { "more apps" }, _Results);

        Ads.Instance.OnVideoWatchComplete += e => _Results.Add(e);
        Chartboost.Raise("didCacheRewardedVideo", CBLocation.Default);
        chartboost.WatchVideo();
        Assert.False(chartboost.IsVideoAvailable());
        // Showing the rewarded video at once requests the next one and clears availability.
        Assert.Equal(new[] { "showRewardedVideo Default", "cacheRewardedVideo Default" }, Chartboost.Requests.Skip(3));
        Chartboost.Raise("didDisplayRewardedVideo", CBLocation.Default);
        Assert.True(Paused);
        Chartboost.Raise("didCompleteRewardedVideo", CBLocation.Default, 5);
        Chartboost.Raise("didDismissRewardedVideo", CBLocation.Default);
        Assert.False(Paused);
        // Completion followed by dismissal resumes the game and reports Success to Ads listeners;
        // _Results[0] is the more-apps entry.
        Assert.Equal(Ads.Error.Success, _Results[1]);
    }

    [Fact]
    public void PsdkRewardedEventsPauseResumeAndRewardLater_LocationsDriveIsAdShowing()
    {
        NSEPSDK psdk = NSEPSDK.Instance;
        // Creating the manager sends its configuration to the service before any ad event.
        Assert.Contains("SetConfigParams 300 3600", PSDKMgr.Instance.Service.Requests);
        Ads.Instance.OnVideoWatchComplete += e => _Results.Add(e);
        PsdkRewardedAdsListnerService rewarded = PsdkRewardedAdsListnerService.Instance;
        rewarded.Raise("adWillShowEvent");
        Assert.True(Paused);
        rewarded.Raise("adDidCloseEvent");
        Assert.False(Paused);
        // The reward event is delayed: nothing at 0.4 seconds, Success by 0.6 seconds.
        rewarded.Raise("adShouldRewardEvent");
        EngineHost.RunFor(0.4f);
        Assert.Empty(_Results);
        EngineHost.RunFor(0.2f);
        Assert.Equal(new object[] { Ads.Error.Success }, _Results);

        PsdkLocationListnerService locations = PsdkLocationListnerService.Instance;
        locations.Raise("onShownEvent", "a");
        locations.Raise("onShownEvent", "b");
        locations.Raise("onClosedEvent", "a");
        // IsAdShowing stays true while any shown location is still open, and turns false only once
        // both are closed.
        Assert.True(psdk.IsAdShowing);
        locations.Raise("onClosedEvent", "b");
        Assert.False(psdk.IsAdShowing);
    }

    [Fact]
    public void FlurrySendsEventsWithParametersAndFetchesShowsAndCompletesVideo_AClosedOrUnrenderedAdFails()
    {
        Analytics.Instance.SendEvent("Entered Guide");
        Analytics.Instance.SendEvent("Video Resurrection", "Level", 3, "Cost", 1);
        // The first event starts the session with the key; parameters are written as name=value
        // pairs joined by commas, in the order given.
        Assert.Equal(new[] { "onStartSession FLURRY_KEY", "logEvent Entered Guide", "logEvent Video Resurrection Level=3,Cost=1" }, FlurryAndroid.Requests);

        Ads ads = StoreAds(PlatformAppStore.GooglePlayStore);
        ads.EnsureLoaded();
        // EnsureLoaded starts a fetch for the ad space.
        Assert.Equal("fetchAdsForSpace FLURRY_AD_SPACE", FlurryAndroid.Requests.Last());
        FlurryAndroidManager.Raise("spaceDidReceiveAdEvent", "FLURRY_AD_SPACE");
        ItemData gift = Item("GiftOfLove");
        // The watch needs the space to have reported an ad; it then pauses the game and displays
        // the ad.
        Assert.True(ads.WatchVideoForItem(ref gift, 1, e => _Results.Add(e)));
        Assert.True(Paused);
        Assert.Equal("displayAd FLURRY_AD_SPACE", FlurryAndroid.Requests.Last());
        FlurryAndroidManager.Raise("onVideoCompletedEvent", "FLURRY_AD_SPACE");
        // Completion resumes the game at once, but Success arrives only after a delay of up to 0.6
        // seconds.
        Assert.False(Paused);
        EngineHost.RunFor(0.6f);
        Assert.Equal(new object[] { Ads.Error.Success }, _Results);

        foreach (string ending in new[] { "onAdClosedEvent", "onRenderFailedEvent" })
        {
            FlurryAndroidManager.Raise("spaceDidReceiveAdEvent", "FLURRY_AD_SPACE");
            Assert.True(ads.WatchVideoForItem(ref gift, 1, e => _Results.Add(e)));
            // A closed or unrendered ad resumes the game, fetches a fresh ad and reports Failed
            // after the delay.
            FlurryAndroidManager.Raise(ending, "FLURRY_AD_SPACE");
            Assert.False(Paused);
            Assert.Equal("fetchAdsForSpace FLURRY_AD_SPACE", FlurryAndroid.Requests.Last());
            EngineHost.RunFor(0.6f);
            Assert.Equal(Ads.Error.Failed, _Results.Last());
        }
        Assert.Equal(3, _Results.Count);
        // Three results in all, and only the first, successful watch paid a token.
        Assert.Equal(1, Tokens);
    }

    [Fact]
    public void AdColonyChinaAndAmazonProvidersReachTheirPlugins()
    {
        // Every Java query whose method name starts with "Is" answers true, so the availability
        // checks pass.
        AndroidJavaObject.Answer = call => call.Method.StartsWith("Is") ? (object)true : null;
        Ads ads = StoreAds(PlatformAppStore.ChinaStore);
        ItemData gift = Item("GiftOfLove");
        Assert.True(ads.WatchVideoForItem(ref gift, 1, e => _Results.Add(e)));
        Assert.True(Paused);
        // The China listener's "False" result resumes the game and reports Failed after the delay.
        EngineHost.AllGameObjects.First(g => g.name == "NORVEVOChinaServicesListener").SendMessage("OnVideoAdClosed", "False");
        Assert.False(Paused);
        EngineHost.RunFor(0.6f);
        Assert.Equal(new object[] { Ads.Error.Failed }, _Results);

        StoreAds(PlatformAppStore.AmazonAppStore).ShowStaticAd("any");
        // The video service is configured with the store name, app key and zone when the Amazon
        // provider starts up.
        Assert.Equal("Configure version:1.6.0,store:amazon ADCOLONY_APP_KEY ADCOLONY_ZONE", AdColony.Requests[0]);
        Assert.NotNull(EngineHost.AllGameObjects.FirstOrDefault(g => g.name == "NORVEVOAmazonAdsListener"));
        Assert.Equal(new object[] { "AMAZON_AD_KEY", true }, AndroidJavaObject.Calls.Single(c => c.Method == "Init").Args);
        Assert.Contains(AndroidJavaObject.Calls, c => c.Method == "ShowVideoAd");
        // Calls keep piling up from Reset on, so only the last one is known to come from
        // ShowStaticAd.
        Assert.Equal("ShowAd", AndroidJavaObject.Calls.Last().Method);
    }

    [Fact]
    public void FacebookLoginAsksReadThenPublishAndStoresTheUsersInfo()
    {
        Answer(new Dictionary<string, string> {
            { "LOGIN user_games_activity, public_profile, email, user_friends", "7" }, { "LOGIN publish_actions", "7" },
            { "GET /me", "{'id':'7','name':'Sam Lee','first_name':'Sam','last_name':'Lee','gender':'male','email':'sam@example.com'}" } });
        NORVEVOFacebookManager facebook = NORVEVOFacebookManager.Instance;
        Assert.IsType<NORVEVOFacebookManagerFacebook>(facebook);
        // One frame runs so the manager can initialise before logging in.
        EngineHost.Frame();
        facebook.LoginWithPermissions(NORVEVOFacebookManager.DesiredReadPermissions, NORVEVOFacebookManager.DesiredPostPermissions, () => _Results.Add("in"), _Results.Add);
        // The login state changes at once, but the success callback arrives only after a short
        // delay.
        Assert.Empty(_Results);
        Assert.True(facebook.IsLoggedIn);
        EngineHost.RunFor(0.1f);
        Assert.Equal(new object[] { "in" }, _Results);
        // The profile is fetched before the publish login, which is the last request made.
        Assert.Equal("LOGIN publish_actions", _Asked.Last());
        // The stored name is the profile's first name, not its full name.
        Assert.Equal("Sam", Data.FacebookName);
        Assert.Equal("sam@example.com", Data.FacebookEmail);
        Assert.Equal("7", facebook.PlayerID);
    }

    [Fact]
    public void FacebookLoginWithoutPublishPermissionFails()
    {
        Answer(new Dictionary<string, string> { { "LOGIN user_games_activity, public_profile, email, user_friends", "7" } });
        NORVEVOFacebookManager facebook = NORVEVOFacebookManager.Instance;
        EngineHost.Frame();
        facebook.LoginWithPermissions(NORVEVOFacebookManager.DesiredReadPermissions, NORVEVOFacebookManager.DesiredPostPermissions, () => _Results.Add("in"), _Results.Add);
        EngineHost.RunFor(0.1f);
        // The unanswered publish login makes the whole login fail with the service's error text.
        Assert.Equal(new object[] { "Network unreachable" }, _Results);

        FB.Logout();
        FB.Service = null;
        facebook.LoginWithPermissions(NORVEVOFacebookManager.DesiredReadPermissions, NORVEVOFacebookManager.DesiredPostPermissions, () => _Results.Add("in"), _Results.Add);
        EngineHost.RunFor(0.1f);
        // With no service at all, login fails the same way and the user is not left signed in.
        Assert.Equal(new object[] { "Network unreachable", "Network unreachable" }, _Results);
        Assert.False(facebook.IsSignedIn);
    }

    [Fact]
    public void FacebookScoresLoadIntoARankedLeaderboard()
    {
        Answer(new Dictionary<string, string> { { "GET /me", "{'id':'1','first_name':'Me'}" },
            { "GET /YOUR_FACEBOOK_APP_ID/scores?fields=user,score", "{'data':[{'score':900,'user':{'name':'Ann','id':'2'}},{'score':400,'user':{'name':'Me','id':'1'}},{'score':100,'user':{'name':'Bo','id':'3'}}]}" } });
        SignInFacebook();
        Leaderboard board = LeaderboardManager.Instance.GetLeaderboard(MaxAxeGame.ScoreLeaderboardName);
        // Entries keep the order of the returned data, and scores are formatted as plain digits.
        Assert.Equal(new[] { "Ann", "Me", "Bo" }, board.Entries.Select(e => e.Name));
        Assert.Equal("900", board.Entries[0].FormattedScore);
        // The rank is counted from 1: the player's entry is second.
        Assert.Equal(2, LeaderboardManager.Instance.GetPlayerRankOnLeaderboard(board));
        // A 128-pixel picture is requested for each entry's user id.
        Assert.Contains("GET 3/picture?width=128&height=128", _Asked);
    }

    [Fact]
    public void FacebookInviteCountsAndRemembersRecipients_AppRequestsReachTheInbox()
    {
        Answer(new Dictionary<string, string> { { "APPREQUEST Invite Friends! to= data=", "{'request':'r','to':['5','6']}" },
            { "GET me/apprequests", "{'data':[{'id':'m1','from':{'name':'Ann','id':'2'},'data':'RequestRez'},{'id':'m2'}]}" } });
        NORVEVOFacebookManager facebook = SignInFacebook();
        facebook.InviteFriends((error, count) => _Results.Add(count));
        // The invite callback gets the number of recipients returned.
        Assert.Equal(new object[] { 2 }, _Results);
        // Both recipients are remembered under the request's message type.
        Assert.Equal(2, Data.SentMessageTracker.GetAsJSON()["RequestRez"].AsObject.Count());

        SocialMessageManager inbox = SocialMessageManager.Instance;
        inbox.RefreshMessages(() => _Results.Add("done"));
        Assert.Equal("done", _Results.Last());
        // The request without a data type is dropped, leaving one message.
        SocialMessage message = Assert.Single(inbox.RecievedMessages);
        Assert.Equal(SocialMessage.MessageType.RequestRez, message.Type);
        Assert.Equal(1, inbox.NewMessageCount);
        inbox.RefreshMessages(null);
        Assert.Single(inbox.RecievedMessages);
        // A second refresh adds no duplicate, resets the new-message count and accepts a null
        // callback.
        Assert.Equal(0, inbox.NewMessageCount);
    }

    [Fact]
    public void FacebookLikeCheckRedirectsThenChecksAgainOnResume()
    {
        Dictionary<string, string> answers = new Dictionary<string, string> { { "GET /me?fields=likes.target_id(YOUR_FAN_PAGE_ID)", "{'likes':{'data':[]}}" } };
        Answer(answers);
        NORVEVOFacebookManager facebook = SignInFacebook();
        facebook.DoesLike(NORVEVOFacebookManager.FanPageFacebookID, b => _Results.Add(b), true);
        // When the page is not liked, the redirect opens the fan page and the callback is held
        // back.
        Assert.Equal(new[] { "http://www.facebook.com/YOUR_FAN_PAGE_ID" }, EngineHost.OpenedURLs);
        Assert.Empty(_Results);
        answers["GET /me?fields=likes.target_id(YOUR_FAN_PAGE_ID)"] = "{'likes':{'data':[{'id':'x'}]}}";
        facebook.HandleApplicationPause(false);
        facebook.HandleApplicationPause(false);
        // The first resume checks again and reports true; the second adds nothing, so the check
        // runs only once.
        Assert.Equal(new object[] { true }, _Results);
    }

    [Fact]
    public void ConfigWithoutFacebookGetsTheDummy()
    {
        VersionInfo.Instance.Config.DoesSupportFacebook = false;
        NORVEVOFacebookManager facebook = NORVEVOFacebookManager.Instance;
        Assert.IsType<NORVEVOFacebookManagerDummy>(facebook);
        Assert.False(facebook.IsFacebookSupported);
        // The dummy manager also serves as the sign-in provider, and no score leaderboard is
        // available without it.
        Assert.Same(facebook, PlatformServices.Instance.SignInManager.Provider);
        Assert.Null(LeaderboardManager.Instance.GetLeaderboard(MaxAxeGame.ScoreLeaderboardName));
    }

    [Fact]
    public void MultiplayerAnswersLoginStartsMatchOnceSubmitsOnceAndTakesSdkCallbacks()
    {
        Answer(new Dictionary<string, string> { { "GET /me", "{'id':'9','first_name':'Sam','email':'sam@example.com'}" } });
        SignInFacebook();
        MultiplayerManager multiplayer = MultiplayerManager.Instance;
        multiplayer.ShowUI(b => _Results.Add(b));
        Assert.Equal("9", PropellerSDK.SocialLogins[0]["id"]);
        Assert.Equal("sam@example.com", PropellerSDK.SocialLogins[0]["email"]);
        // Launching with no match reports false, after the signed-in user's id and email have been
        // passed as a social login.
        Assert.Equal(new object[] { false }, _Results);

        List<Dictionary<string, object>> results = new List<Dictionary<string, object>>();
        PropellerSDK.OnLaunch = (listener, result) => {
            results.Add(result);
            listener.SdkCompletedWithMatch(new Dictionary<string, string> { { "matchID", "m" }, { "tournamentID", "t" }, { "paramsJSON", J("{'round':2,'seed':4294967297}") } });
        };
        multiplayer.ShowUI(b => _Results.Add(b));
        multiplayer.SdkFailed("late");
        // The match completes during launch and reports true; the later failure call changes
        // nothing.
        Assert.Equal(new object[] { false, true }, _Results);
        Assert.Equal(1, UnityEngine.Random.seed);
        // Round index and random seed are taken from the match's parameters.
        Assert.Equal(2, multiplayer.CurrentMatch.RoundIndex);

        PropellerSDK.OnLaunch = (listener, result) => results.Add(result);
        multiplayer.SubmitGameResults(1500, null);
        multiplayer.SubmitGameResults(1600, null);
        // Only the first submit launches the SDK; the second is ignored.
        Assert.Equal(2, results.Count);
        // The result holds the match id, tournament id and score as text, in that order.
        Assert.Equal(new object[] { "m", "t", "1500" }, results[1].Values);

        PropellerEventCatcher catcher = EngineHost.AllGameObjects.First(g => g.name == "PropellerSDK").GetComponent<PropellerEventCatcher>();
        multiplayer.OnTournamentInfoUpdated += t => _Results.Add(t.ToString());
        multiplayer.OnChallengeCountUpdated += _Results.Add;
        multiplayer.OnVirtualGoodsAvailable += (id, goods) => _Results.Add(id + ":" + string.Join(",", goods));
        catcher.OnPropellerSDKTournamentInfo(new Dictionary<string, string> { { "name", "Cup" } });
        catcher.OnPropellerSDKChallengeCountUpdated("4");
        catcher.OnPropellerSDKVirtualGoodList(new Dictionary<string, object> { { "transactionID", "x" }, { "virtualGoods", new List<string> { "gold" } } });
        // Catcher callbacks are forwarded to the manager's events; the challenge count stays the
        // text "4", and goods are reported with their transaction id.
        Assert.Equal(new object[] { "4", "x:gold" }, _Results.Skip(3));
        Assert.StartsWith("Tournament: ", (string)_Results[2]);
    }

    [Fact]
    public void PurchaseGoesUnpaidUntilTheStoreIsMadeToPay_ThenGrantsTheItem()
    {
        IAPManager store = PlatformServices.Instance.IAPManager;
        store.OnIAPComplete += e => _Results.Add("told " + e);
        store.Purchase("TokenPile", 1, e => _Results.Add(e));
        EngineHost.RunFor(0.1f);
        // An unpaid purchase reports Failed to the caller before the OnIAPComplete listeners and
        // grants nothing.
        Assert.Equal(new object[] { IAPManager.Error.Failed, "told Failed" }, _Results);
        Assert.Equal(0, Tokens);

        InAppStore.Pay = (id, count) => id == "TokenPile";
        store.Purchase("TokenPile", 1, e => _Results.Add(e));
        EngineHost.RunFor(0.1f);
        Assert.Equal(IAPManager.Error.Success, _Results[2]);
        // Once the store pays, TokenPile grants 25 tokens.
        Assert.Equal(25, Tokens);

        InAppStore.Prices["GoldSack"] = "$0.99";
        IAPManager.Instance.RefreshProductData(ItemManager.Instance.UpdatePricesOfIAPs);
        Assert.Equal("$0.99", Item("GoldSack").FormattedRealMoneyPrice);
        // The refresh fills in only prices the store knows; TokenPile has none and stays null.
        Assert.Null(Item("TokenPile").FormattedRealMoneyPrice);
    }

    [Fact]
    public void VideosForAnItemRunOutForTheDay_FailuresAndUnlimitedVideosDoNotCount()
    {
        Ads ads = Ads.Instance;
        ItemData gold = Item("RuntimeCurrencyGiver");
        ads.WatchVideoForItem(ref gold, 1, null);
        // A failed video neither pays nor counts toward the daily limit.
        ads.HandleVideoAdWatched(false, "");
        // The watch that passes false is not counted toward the limit either, since every watch in
        // the loop below is still available.
        ads.WatchVideoForItem(Item("RuntimeCurrencyGiver"), false);
        ads.HandleVideoAdWatched(true, "");
        for (int i = 0; i < TuningVariables.Instance.MaxVideosPerItemPerDay; i++)
        {
            Assert.True(ads.IsAdAvailableForItem(gold));
            ads.WatchVideoForItem(ref gold, 1, null);
            ads.HandleVideoAdWatched(true, "");
        }
        Assert.False(ads.IsAdAvailableForItem(gold));
        Assert.False(ads.IsVideoAvailableForItem(gold));
        Assert.True(ads.IsAdAvailableForItem(Item("GiftOfLove")));
        // Each successful video pays 100 coins: the daily limit's worth plus the one uncounted
        // watch.
        Assert.Equal(100 * (TuningVariables.Instance.MaxVideosPerItemPerDay + 1), PersistentPlayerData.Instance.CoinCount);
    }

    [Fact]
    public void VideosForAnItemStayRunOutAfterARestartOnTheSameSave()
    {
        ItemData gold = Item("RuntimeCurrencyGiver");
        for (int i = 0; i < TuningVariables.Instance.MaxVideosPerItemPerDay; i++)
        {
            Ads.Instance.WatchVideoForItem(ref gold, 1, null);
            Ads.Instance.HandleVideoAdWatched(true, "");
        }
        // Reset with the same save path reloads the saved data, and the daily count survives the
        // restart.
        Reset(Application.persistentDataPath);
        Assert.False(Ads.Instance.IsAdAvailableForItem(Item("RuntimeCurrencyGiver")));
    }

    [Fact]
    public void LeaderboardKeepsABetterScoreOnly_AndPutsAnAbsentPlayerOn()
    {
        Answer(new Dictionary<string, string> { { "GET /me", "{'id':'1','first_name':'Me'}" },
            { "GET /YOUR_FACEBOOK_APP_ID/scores?fields=user,score", "{'data':[{'score':900,'user':{'name':'Ann','id':'2'}}]}" } });
        SignInFacebook();
        Leaderboard board = LeaderboardManager.Instance.GetLeaderboard(MaxAxeGame.ScoreLeaderboardName);
        // A player missing from the board has rank −1.
        Assert.Equal(-1, LeaderboardManager.Instance.GetPlayerRankOnLeaderboard(board));
        LeaderboardManager.Instance.ForceUpdateOnLeaderboard(300, board);
        // Forcing a score puts the player on at rank 2, below the 900 entry.
        Assert.Equal(2, LeaderboardManager.Instance.GetPlayerRankOnLeaderboard(board));
        LeaderboardManager.Instance.ForceUpdateOnLeaderboard(200, board);
        // The lower score does not replace the better 300.
        Assert.Equal(300, board.Entries[1].Score);
        FB.Logout();
        // After logout, no score leaderboard is available.
        Assert.Null(LeaderboardManager.Instance.GetLeaderboard(MaxAxeGame.ScoreLeaderboardName));
    }
}
