/*
 * Checks that save records survive a JSON round trip, and that the ad listener, the sliding bone
 * and the Android share call behave as the game expects. The record tests build a record, write it
 * with GetAsJSON, parse the text back through Parse and compare fields. The listener and bone
 * tests call Reset, attach a component to a new GameObject and advance simulated time with
 * EngineHost.RunFor or Frame, so delayed events and per-frame draws can be observed. The share
 * test inspects the calls recorded on AndroidJavaObject.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using Xunit;
using static TestGame;

// Save-data records (accounts, achievements, camp), the ad and Android plug-in bindings, the sliding bone.
public class RecordsAndPluginTests
{
    /// <summary>
    /// The parsed root is cast to JSONClass, so any text whose root is not an object fails with an
    /// InvalidCastException instead of returning null.
    /// </summary>
    static JSONClass Parse(string inText) { return (JSONClass)JSON.Parse(inText, "test"); }

    [Fact]
    public void AccountData_RoundTripsIdsAndTransactions_AndMatchesThem()
    {
        Reset();
        AccountData account = new AccountData();
        // The embedded quotes check that string values are escaped when written and unescaped when
        // read back.
        account.FacebookId = "fb \"1\"";
        account.GooglePlayId = "gp1";
        account.RecordTransaction(new AccountData.Transaction("t2", "t1", "cmVjZWlwdA=="));

        AccountData back = new AccountData(Parse(account.GetAsJSON().ToString()));

        Assert.Equal("fb \"1\"", back.FacebookId);
        Assert.Equal("gp1", back.GooglePlayId);
        // An id that was never set stays null after the round trip rather than becoming an empty
        // string.
        Assert.Null(back.GameCenterId);
        Assert.Equal(PersonalIdentifier.Instance.UniqueID, back.PersonalId);
        // ModifiedTime is seconds since 1970 kept as text and stamped near the GetAsJSON call; the
        // five-second window allows the clock to tick during the test.
        Assert.InRange(long.Parse(back.ModifiedTime), Utils.GetUTCSecondsSince1970() - 5, Utils.GetUTCSecondsSince1970());
        Assert.Single(back.Transactions);
        Assert.Equal("t1", back.Transactions[0].OriginalTransactionId);
        Assert.Equal("cmVjZWlwdA==", back.Transactions[0].ReceiptBase64);
        // Both the transaction id "t2" and its original id "t1" are accepted by
        // HasRecordedTransaction.
        Assert.True(back.HasRecordedTransaction("t2"));
        Assert.True(back.HasRecordedTransaction("t1"));
        Assert.False(back.HasRecordedTransaction("t3"));

        Assert.True(back.HasAllTransactions(account));
        // A record with no transactions is contained in any record.
        Assert.True(back.HasAllTransactions(new AccountData()));
        AccountData other = new AccountData();
        other.RecordTransaction(new AccountData.Transaction("t1", "t1", ""));
        // The other record's transaction uses "t1" as both ids, and HasRecordedTransaction("t1")
        // accepts that id, yet this check fails, so HasAllTransactions matches more strictly than
        // a lookup by either id alone.
        Assert.False(back.HasAllTransactions(other));
    }

    [Fact]
    public void AchievementTracker_ProgressRoundTrips_UnknownReadsZero_FirstLookupCreates()
    {
        AchievementTracker tracker = new AchievementTracker();
        tracker.GetAchievementProgress("axe100").RecordSubmittedRatio("gamecenter", 0.25f);
        tracker.GetAchievementProgress("axe100").RecordSubmittedRatio("googleplay", 0.75f);
        // The later, lower googleplay ratio replaces 0.75, so the last submitted value is kept,
        // not the highest.
        tracker.GetAchievementProgress("axe100").RecordSubmittedRatio("googleplay", 0.5f);

        AchievementTracker back = new AchievementTracker(Parse(tracker.GetAsJSON().ToString()));

        Assert.Equal(0.25f, back.GetAchievementProgress("axe100").GetSubmittedRatio("gamecenter"));
        Assert.Equal(0.5f, back.GetAchievementProgress("axe100").GetSubmittedRatio("googleplay"));
        // A service with no submitted ratio reads as 0.
        Assert.Equal(0f, back.GetAchievementProgress("axe100").GetSubmittedRatio("gamecircle"));
        Assert.Null(back.GetAsJSON()["new"]);
        Assert.Equal(0f, back.GetAchievementProgress("new").GetSubmittedRatio("gamecenter"));
        // Reading progress for "new" was enough to create an empty entry, so a lookup also changes
        // what GetAsJSON writes.
        Assert.Equal("{}", back.GetAsJSON()["new"].ToString());
    }

    [Fact]
    public void CampTracker_LoadsBuildingsByIntegerKey_AndWritesThemBack()
    {
        // The "name" key is not an integer and the Tower entry has no Location, so this input
        // covers both a skipped key and a building with missing fields.
        CampTracker camp = new CampTracker(Parse(
            "{\"1\":{\"Type\":\"Forge\",\"Location\":{\"x\":1.5,\"y\":-2,\"z\":3},\"Level\":2}," +
            "\"name\":{\"Type\":\"Tent\"},\"7\":{\"Type\":\"Tower\",\"Level\":1}}"));

        CampBuildingInfo forge = camp.GetCampBuildingInfo(1);
        Assert.Equal(CampBuildingType.Forge, forge.Type);
        Assert.Equal(new Vector3(1.5f, -2f, 3f), forge.Location);
        Assert.Equal(2, forge.Level);
        Assert.Equal(CampBuildingType.Tower, camp.GetCampBuildingInfo(7).Type);
        // An id with no building gives null rather than a default building.
        Assert.Null(camp.GetCampBuildingInfo(2));

        JSONClass written = camp.GetAsJSON();
        // Only the two integer-keyed buildings are written back; the "name" entry was dropped on
        // load.
        Assert.Equal(2, System.Linq.Enumerable.Count(written));
        Assert.Null(written["name"]);
        CampTracker back = new CampTracker(Parse(written.ToString()));
        Assert.Equal(CampBuildingType.Forge, back.GetCampBuildingInfo(1).Type);
        Assert.Equal(new Vector3(1.5f, -2f, 3f), back.GetCampBuildingInfo(1).Location);
        Assert.Equal(2, back.GetCampBuildingInfo(1).Level);
        Assert.Equal(1, back.GetCampBuildingInfo(7).Level);
    }

    [Fact]
    public void AppLovinListener_RaisesEvents_RewardAndLongAfterHiddenLater()
    {
        Reset();
        AppLovinListener listener = new GameObject("AppLovin").AddComponent<AppLovinListener>();
        List<string> seen = new List<string>();
        listener.OnVideoStarted += () => seen.Add("started");
        listener.OnVideoRewardEarned += () => seen.Add("earned");
        listener.OnVideoRewardFailed += () => seen.Add("failed");
        listener.OnAdHidden += () => seen.Add("hidden");
        listener.OnLongAfterHidden += () => seen.Add("long");
        // One frame runs before any event is sent, so the component's per-frame setup has happened
        // first.
        EngineHost.Frame();

        listener.onAppLovinEventReceived("VIDEOBEGAN");
        // The lowercase name raises nothing, so event names are matched case-sensitively; only the
        // first of the two begin events counts.
        listener.onAppLovinEventReceived("videobegan");
        listener.onAppLovinEventReceived("USERDECLINED");
        Assert.Equal(new[] { "started", "failed" }, seen);

        seen.Clear();
        listener.onAppLovinEventReceived("REWARDAPPROVED");
        // The reward event is held back: nothing after 0.15 seconds, raised by 0.25 seconds.
        EngineHost.RunFor(0.15f);
        Assert.Empty(seen);
        EngineHost.RunFor(0.1f);
        Assert.Equal(new[] { "earned" }, seen);

        seen.Clear();
        // The hidden event is raised at once, while the long-after-hidden event comes between 0.4
        // and 0.55 seconds later.
        listener.onAppLovinEventReceived("HIDDENINTER");
        Assert.Equal(new[] { "hidden" }, seen);
        EngineHost.RunFor(0.4f);
        Assert.Equal(new[] { "hidden" }, seen);
        EngineHost.RunFor(0.15f);
        Assert.Equal(new[] { "hidden", "long" }, seen);
    }

    /// <summary>
    /// The drawer keeps the time it drew at, so the test can compute the expected pose from the
    /// same moment the bone used.
    /// </summary>
    class BoneDrawer : MonoBehaviour
    {
        public SlidingBone Bone;
        public Texture2D BoneTexture;
        public float DrawTime;
        void OnGUI()
        {
            DrawTime = Time.timeSinceLevelLoad;
            Bone.DoGUI(BoneTexture);
        }
    }

    [Fact]
    public void SlidingBone_DrawsTextureAtEasedPose_ThenHoldsTheEnd()
    {
        Reset();
        BoneDrawer drawer = new GameObject("Bone").AddComponent<BoneDrawer>();
        // From the expected values below, the bone's centre moves from (100, 200) to (300, 600)
        // and its half size grows from 10 to 30 over 2 seconds.
        drawer.Bone = new SlidingBone(new Vector2(100f, 200f), 0f, 10f, new Vector2(300f, 600f), 0f, 30f, 2f);
        EngineHost.RunFor(0.5f);
        EngineHost.Frame();

        float p = drawer.DrawTime / 2f;
        // The progress is eased as 3p² − 2p³; at about 0.5 s, p = 0.25 gives t = 0.15625, so half
        // = 13.125 and x = 100 + 31.25 − 13.125 = 118.125.
        float t = p * p * (3f - 2f * p);
        float half = 10f + 20f * t;
        DrawRecord draw = Assert.Single(EngineHost.Draws);
        Assert.Equal("Texture", draw.Kind);
        Assert.Equal("BoneTexture", draw.TextureName);
        // The rect's corner is the eased centre minus the half size, and its width is twice the
        // half size.
        Assert.Equal(100f + 200f * t - half, draw.Rect.x, 3);
        Assert.Equal(200f + 400f * t - half, draw.Rect.y, 3);
        Assert.Equal(2f * half, draw.Rect.width, 3);

        EngineHost.RunFor(2f);
        draw = Assert.Single(EngineHost.Draws);
        // Long after the 2 seconds the bone holds its end pose: centre (300, 600) minus 30 gives
        // corner (270, 570), and the side is 60.
        Assert.Equal(new Rect(270f, 570f, 60f, 60f), draw.Rect);
    }

    [Fact]
    public void AndroidUtils_ShareScreenShot_ReachesThePluginObject()
    {
        Reset();
        NORVEVOAndroidUtils.ShareScreenShot("shot.png", "Look at this", "https://example.com/game");
        AndroidCall call = Assert.Single(AndroidJavaObject.Calls, c => c.Method == "ShareScreenShot");
        Assert.EndsWith("NORVEVOAndroidUtilsPlugin", call.ClassName);
        Assert.False(call.IsStatic);
        // The share goes to an instance method on the plug-in object, with the image name, text
        // and link passed in that order.
        Assert.Equal(new object[] { "shot.png", "Look at this", "https://example.com/game" }, call.Args);
    }
}
