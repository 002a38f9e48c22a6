using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ChartboostSDK;
using Store;
using TabTale.Plugins.PSDK;
using UnityEngine;
using Xunit;

// What every test starts from, and the looks and clicks the tests share.
static class TestGame
{
	const BindingFlags Statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

	// A new engine with persistent data in inDir (a new temp dir if null), every game singleton and
	// stand-in hook cleared, the intro played, levels loading as the host builds them. Gives the dir.
	public static string Reset(string inDir = null, bool inNGUI = false)
	{
		EngineHost.Reset();
		inDir = inDir ?? Path.Combine(Path.GetTempPath(), "test-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", inDir);
		foreach (Type type in typeof(Ads).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo instance = t.GetField("_Instance", Statics | BindingFlags.DeclaredOnly);
				if (instance != null && !instance.IsInitOnly)
					instance.SetValue(null, null);
			}
		foreach (Type type in new[] { typeof(Chartboost), typeof(FlurryAndroidManager), typeof(NORVEVOChinaServicesListener), typeof(NORVEVOAmazonAdsListener),
			typeof(AdColony), typeof(FB), typeof(InAppStore), typeof(PropellerSDK) })
			foreach (FieldInfo field in type.GetFields(Statics).Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType)))
				field.SetValue(null, null);
		Chartboost.Requests.Clear();
		FlurryAndroid.Requests.Clear();
		AdColony.Requests.Clear();
		AdColony.AvailableZones.Clear();
		PsdkOfflineService.AdReady = false;
		FB.IsLoggedIn = false;
		InAppStore.Prices.Clear();
		PropellerSDK.SocialLogins.Clear();
		Intro.HasPlayedIntro = true;
		EngineHost.LoadSceneHandler = inLevel => Scenes.Build(inLevel, inNGUI);
		return inDir;
	}

	// The host's scene of that name for a fresh player at tutorial stage 3 (inSetup runs on its data
	// first), inWait seconds after it starts.
	public static void StartScene(string inLevel, Action<PersistentPlayerData> inSetup, float inWait = 1f)
	{
		Reset();
		Data.TutorialStage = PersistentPlayerData.TutorialStages.TutorialStage3;
		inSetup?.Invoke(Data);
		Scenes.Build(inLevel, false);
		EngineHost.RunFor(inWait);
	}

	public static PersistentPlayerData Data { get { return PersistentPlayerData.Instance; } }
	public static BaseMenu Top { get { return MenuManager.Instance.TopMenu; } }
	public static int Tokens { get { return Data.PlayerBank.GetCurrentValue(CurrencyType.Rez); } }
	public static ItemData Item(string inID) { return ItemManager.Instance.GetItemByID(inID); }

	public static NORVEVOFacebookManager SignInFacebook()
	{
		FB.IsLoggedIn = true;
		NORVEVOFacebookManager facebook = NORVEVOFacebookManager.Instance;
		EngineHost.Frame();
		return facebook;
	}

	// The last frame's draw showing that text or texture.
	public static DrawRecord Find(string inName)
	{
		return EngineHost.Draws.FirstOrDefault(d => d.Text == inName || d.TextureName == inName);
	}

	public static void ClickOn(string inName, float inWait = 1f)
	{
		DrawRecord draw = Find(inName);
		Assert.True(draw != null, inName + " is not on screen");
		EngineHost.Click(draw.Rect.center.x, draw.Rect.center.y);
		EngineHost.RunFor(inWait);
	}
}
