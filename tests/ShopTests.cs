/*
 * Tests the shop menus by driving the engine host and checking the last frame's draws, the menu
 * stack and the persistent player data. Each test rebuilds the main menu scene through OpenShop,
 * optionally shaping a fresh player's data first, then clicks, drags and presses keys. Because
 * OpenShop resets every singleton and the player data, a test that calls it twice starts its
 * second half from scratch. Find, ClickOn, Item, Data and Top come from TestGame, and the tests
 * rely on it running them one at a time.
 */
using System;
using System.Linq;
using Store;
using UnityEngine;
using Xunit;
using Stages = PersistentPlayerData.TutorialStages;
using static TestGame;

public class ShopTests
{
	/// <summary>
	/// Groups digits by the current culture, so in an English culture 1234 becomes "1,234" and
	/// matches the coin label.
	/// </summary>
	static string N(int inCount) { return inCount.ToString("n0"); }

	// The host's main menu scene with a fresh player (inSetup runs on its data first), then Shop
	// clicked unless the player was sent straight there.
	static void OpenShop(Action<PersistentPlayerData> inSetup = null)
	{
		StartScene("MainMenu", inSetup);
		// When the setup makes the scene open another menu on top, such as WantsToGoToShop sending
		// the player straight to the shop, the click is skipped.
		if (Top is MainMenu)
			ClickOn("ShopButton");
	}

	// A level 2 player owning the first item of each slot.
	static void Level2(PersistentPlayerData inData)
	{
		// Adds one XP more than the first level's requirement, which moves the player past level
		// 1.
		inData.AddXP(PlayerLevelManager.Instance.Levels[0].XPToComplete + 1);
		// Adding the negative of the balance leaves exactly zero coins, so a later AddCoins(3000)
		// gives exactly 3000.
		inData.AddCoins(-inData.CoinCount);
		foreach (string id in new[] { "WoodAxe", "RustyBucket" })
			inData.EquipItem(Item(id));
	}

	// Presses at one point, moves the held pointer to the other over a few frames, releases there.
	static void Drag(float inFromX, float inFromY, float inToX, float inToY, int inSteps = 6)
	{
		EngineHost.MouseDown(inFromX, inFromY);
		EngineHost.Frame();
		for (int i = 1; i <= inSteps; i++)
		{
			// Input.mousePosition counts y from the bottom while the drag coordinates count from
			// the top, hence Screen.height minus y. With the default 6 steps, a drag from x 400 to
			// 150 moves first to 400 - 250/6 ≈ 358.3.
			Input.mousePosition = new Vector3(Mathf.Lerp(inFromX, inToX, i / (float)inSteps), Screen.height - Mathf.Lerp(inFromY, inToY, i / (float)inSteps));
			EngineHost.Frame();
		}
		EngineHost.MouseUp(inToX, inToY);
		// Gives scrolling and paging time to settle before the caller asserts on positions.
		EngineHost.RunFor(1.5f);
	}

	static string[] Stack()
	{
		// The manager's stack holds the menus beneath the top one, so the top menu's name is
		// appended last, e.g. {"MainMenu", "ShopMenu"} while the shop is open.
		return MenuManager.Instance.Stack.Select(s => s.Name).Concat(new[] { Top.MenuName }).ToArray();
	}

	/// <summary>
	/// Fails the test unless a GoldMenu is on top, then returns the list it shows.
	/// </summary>
	static ItemSlotType GoldList { get { return Assert.IsType<GoldMenu>(Top).ItemSlotType; } }

	[Fact]
	public void SlotList_ShowsTheHeaderAndABlingRowPerSlot_ALockedSlotIgnoresClicks()
	{
		OpenShop(data =>
		{
			data.AddCoins(1234);
			data.EquipItem(Item("WoodAxe"));
			// The test expects this to leave Belch as the single locked row, which it checks by
			// the one _LockedTexture draw and by the ignored click below.
			Item("KillBelch").IsNotForSale = true;
		});
		Assert.Equal(new[] { "MainMenu", "ShopMenu" }, Stack());
		Assert.NotNull(Find("Ye Shoppe!"));
		Assert.NotNull(Find("Level 1: Greenhorn"));
		Assert.NotNull(Find("\u2005" + N(1234)));
		foreach (ItemSlotType slot in ItemManager.Instance.GetItemCategory("Bling").ItemSlotTypes)
			Assert.NotNull(Find(ItemManager.Instance.GetItemSlotInfo(slot).Name));
		Assert.NotNull(Find("Wood Axe"));
		Assert.NotNull(Find("Damage 10"));
		Assert.Single(EngineHost.Draws, d => d.TextureName == "_MeterFillTexture");
		Assert.Equal(3, EngineHost.Draws.Count(d => d.Text == "Select"));
		Assert.Single(EngineHost.Draws, d => d.TextureName == "_LockedTexture");

		ClickOn("Belch");
		Assert.IsType<ShopMenu>(Top);
		ClickOn("Helm");
		Assert.Equal(ItemSlotType.Helm, Assert.IsType<FancyItemShopMenu>(Top).ItemSlotType);
		Assert.NotNull(Find("Rusty Bucket"));
		// The first Back leaves the Helm item shop for the slot list, and the second returns to
		// the main menu.
		ClickOn("Back");
		ClickOn("Back");
		Assert.IsType<MainMenu>(Top);
		Assert.NotNull(Camera.main);
	}

	[Fact]
	public void SlotList_ButtonsGoToTheirMenus_AndCheatKeysGiveCoinsUnlockAndEquip()
	{
		OpenShop();
		// Each button opens a GoldMenu on its own list, and Back returns to the slot list.
		foreach (var button in new[] { Tuple.Create("Gimme", ItemSlotType.FreeStuff), Tuple.Create("Buy Gold", ItemSlotType.Gold), Tuple.Create("Buy Tokens", ItemSlotType.ResurrectionToken) })
		{
			ClickOn(button.Item1);
			Assert.Equal(button.Item2, GoldList);
			ClickOn("Back");
			Assert.IsType<ShopMenu>(Top);
		}

		// Each key press needs a frame before it is read. G sets the balance to 10,000,000, and M
		// equips items without changing it.
		EngineHost.KeyDown(KeyCode.G);
		EngineHost.Frame();
		Assert.Equal(10000000, Data.CoinCount);
		EngineHost.KeyDown(KeyCode.U);
		EngineHost.Frame();
		Assert.Equal(ItemStatus.NewlyUnlocked, Data.GetItemStatus("AstroGlove"));
		EngineHost.KeyDown(KeyCode.M);
		EngineHost.Frame();
		foreach (string id in new[] { "MAXAXE", "BarbarianDestroyer", "AstroGlove", "KillBelch" })
			Assert.Equal(ItemStatus.Equipped, Data.GetItemStatus(id));
		Assert.Equal(10000000, Data.CoinCount);

		ClickOn("Play");
		Assert.Equal(StartLevelManager.DefaultLevelName, Application.loadedLevelName);
	}

	[Fact]
	public void ItemShop_StartsOnTheBestItem_ArrowsAndDragsMoveBetweenItems()
	{
		// Level2 owns the first item of each slot, and the Axe shop opens on Legend Axe instead.
		OpenShop(Level2);
		ClickOn("Axe");
		Assert.NotNull(Find("Legend Axe"));
		Assert.Null(Find("Wood Axe"));
		Assert.NotNull(Find("_CurrentDotTexture"));

		ClickOn("_LeftArrowTexture");
		Assert.NotNull(Find("Wood Axe"));
		Assert.Null(Find("Legend Axe"));
		// A leftward drag of 250 moves to the next item. On the last item the right arrow is not
		// drawn.
		Drag(400, 450, 150, 450);
		Assert.NotNull(Find("Legend Axe"));
		Assert.Null(Find("_RightArrowTexture"));
		Drag(200, 450, 400, 450);
		Assert.NotNull(Find("Wood Axe"));
	}

	[Fact]
	public void ItemShop_ALockedItemAsksHowGetIt_AndSaysWhy()
	{
		OpenShop();
		ClickOn("Axe");
		// A fresh player is level 1, so the second axe shows its level requirement.
		ClickOn("_RightArrowTexture");
		Assert.NotNull(Find("<color=red>Req. Player Level 2</color>"));
		ClickOn("How Get It?!");
		Assert.NotNull(Find("Level Not High Enough!"));

		// The test expects 4 XP to meet the level requirement, which leaves only the missing Wood
		// Axe as the reason.
		OpenShop(data => data.AddXP(4));
		ClickOn("Axe");
		ClickOn("_RightArrowTexture");
		Assert.NotNull(Find("<color=red>Req. Wood Axe</color>"));
		ClickOn("How Get It?!");
		Assert.NotNull(Find("Previous Item Required!"));
		Assert.NotNull(Find("You must first buy the Wood Axe to buy this!"));
	}

	[Fact]
	public void ItemShop_BuyingConfirmsThenPaysOwnsEquipsAndFlourishes_TooFewCoinsOffersGold()
	{
		// Level2 zeroes the coins, so the balance is exactly 3000. The helm costs 1500, leaving
		// 1500, and the replaced RustyBucket drops back to Owned.
		OpenShop(data => { Level2(data); data.AddCoins(3000); });
		PlayerMannequin mannequin = UnityEngine.Object.FindObjectOfType<PlayerMannequin>();
		ClickOn("Helm");
		ClickOn("Buy");
		Assert.NotNull(Find("Are you sure you want to spend 1500 coins?"));
		ClickOn("Yes", 0.5f);
		Assert.Equal(1500, Data.CoinCount);
		Assert.Equal(ItemStatus.Equipped, Data.GetItemStatus("BarbarianDestroyer"));
		Assert.Equal(ItemStatus.Owned, Data.GetItemStatus("RustyBucket"));
		Assert.Equal("Helm", mannequin.CurrentFlourish);
		Assert.Contains(Item("BarbarianDestroyer"), mannequin.WornItems);
		// While the flourish plays, an EmptyMenu sits on top. After 1.5 seconds the item shop is
		// back.
		Assert.Equal("EmptyMenu", Top.MenuName);
		EngineHost.RunFor(1.5f);
		Assert.IsType<FancyItemShopMenu>(Top);

		ClickOn("Back");
		ClickOn("Axe");
		// The axe costs more than the 1500 left, so the dialog offers gold. Accepting opens the
		// Gold list without spending anything.
		ClickOn("Buy");
		Assert.NotNull(Find("Not Enough Gold!"));
		ClickOn("Yes");
		Assert.Equal(ItemSlotType.Gold, GoldList);
		Assert.Equal(1500, Data.CoinCount);
	}

	[Fact]
	public void ItemShop_TheTutorialsFirstPurchaseNeedsNoConfirmation()
	{
		// At the Intro stage with WantsToGoToShop set, the player lands in the shop directly.
		// Gimme and Back are hidden, and the purchase is made without a confirmation dialog.
		OpenShop(data => { data.TutorialStage = Stages.Intro; data.WantsToGoToShop = true; });
		Assert.Null(Find("Gimme"));
		Assert.NotNull(Find("_BouncingArrowTexture"));
		ClickOn("Helm");
		Assert.Null(Find("Back"));
		Assert.NotNull(Find("_BouncingArrowTexture"));
		ClickOn("Buy", 0.5f);
		Assert.Equal(ItemStatus.Equipped, Data.GetItemStatus("RustyBucket"));
		Assert.Equal("FirstPurchase", UnityEngine.Object.FindObjectOfType<PlayerMannequin>().CurrentFlourish);
		Assert.False(SharedUI.Instance.PopupDialog.IsVisible);
	}

	[Fact]
	public void ItemShop_BackMarksItemsSeenAndReturnsTheListsScroll_APendingPurchaseIsBoughtOnArrival()
	{
		// Unlocking MAXAXE on top of Level2 is expected to give two New labels.
		OpenShop(data => { Level2(data); data.UnlockItem("MAXAXE"); });
		Assert.Equal(2, EngineHost.Draws.Count(d => d.TextureName == "NewLabelTexture"));
		float top = Find("Ye Shoppe!").Rect.y;
		// A 300 px upward drag moves the list only 110 px, so the content limits the scroll.
		Drag(320, 700, 320, 400);
		Assert.Equal(top - 110f, Find("Ye Shoppe!").Rect.y, 1);
		ClickOn("Axe");
		Assert.NotNull(Find("Legend Axe"));
		ClickOn("Back");
		// Viewing the axe shop and going back turns MAXAXE from newly unlocked to ForSale and
		// keeps the list's scroll offset.
		Assert.Equal(ItemStatus.ForSale, Data.GetItemStatus("MAXAXE"));
		Assert.Equal(top - 110f, Find("Ye Shoppe!").Rect.y, 1);
		Assert.Single(EngineHost.Draws, d => d.TextureName == "NewLabelTexture");

		// A pending purchase is bought as soon as the shop opens: 3000 - 500 left means MAXAXE
		// costs 2500. The flourish's EmptyMenu is pushed above the item shop.
		OpenShop(data =>
		{
			Level2(data);
			data.AddCoins(3000);
			data.WantsToBuyItem = Item("MAXAXE");
			data.WantsToGoToShop = true;
		});
		Assert.Null(Data.WantsToBuyItem);
		Assert.Equal(ItemStatus.Equipped, Data.GetItemStatus("MAXAXE"));
		Assert.Equal(500, Data.CoinCount);
		Assert.Equal(new[] { "MainMenu", "ShopMenu", "FancyItemShopMenu", "EmptyMenu" }, Stack());
	}

	[Fact]
	public void Gold_RowsShowPacks_ARealMoneyPackAsksTheStoreWhichAnswersLater()
	{
		OpenShop(data => InAppStore.Prices["GoldSack"] = "$0.99");
		ClickOn("Buy Gold");
		foreach (string text in new[] { "Sack of Gold", "Chest of Gold", N(5000), N(20000), "$9.99", "_MostPopularTexture", "_BestDealTexture" })
			Assert.True(Find(text) != null, text);

		string asked = null;
		InAppStore.Pay = (id, count) => { asked = id; return false; };
		DrawRecord buy = Find("$9.99");
		EngineHost.Click(buy.Rect.center.x, buy.Rect.center.y);
		Assert.NotNull(Find("Purchasing..."));
		// The store is not asked on the click itself, only after time passes while "Purchasing..."
		// shows.
		Assert.Null(asked);
		EngineHost.RunFor(0.5f);
		Assert.Equal("GoldSack", asked);
		Assert.NotNull(Find("Purchase Failed"));
		Assert.Null(Find("Purchasing..."));
		Assert.Equal(0, Data.CoinCount);

		ClickOn("Okay");
		// Picks the second "$9.99" draw on screen.
		buy = EngineHost.Draws.Where(d => d.Text == "$9.99").ElementAt(1);
		EngineHost.Click(buy.Rect.center.x, buy.Rect.center.y);
		Assert.NotNull(Find("No Internet Connection!"));
	}

	[Fact]
	public void FreeStuff_VideosPayOnceEach_UntilNoMoreToday()
	{
		OpenShop();
		ClickOn("Gimme");
		// Each watched video pays 100, so after i videos the balance is 100 * i, e.g. 300 after
		// three. One more click past the daily limit is refused.
		for (int i = 1; i <= TuningVariables.Instance.MaxVideosPerItemPerDay; i++)
		{
			ClickOn("Video", 1.5f);
			Assert.NotNull(Find("Thanks for Watching!"));
			Assert.Equal(100 * i, Data.CoinCount);
			Assert.Equal(i, Data.VideosWatchedForGold);
			ClickOn("Okay");
		}
		ClickOn("Video");
		Assert.NotNull(Find("No More Videos!"));
		ClickOn("Okay");

		// The second Video draw is taken as the token row's button.
		DrawRecord tokenVideo = EngineHost.Draws.Where(d => d.Text == "Video").ElementAt(1);
		EngineHost.Click(tokenVideo.Rect.center.x, tokenVideo.Rect.center.y);
		EngineHost.RunFor(1.5f);
		Assert.Equal(1, Data.ResurrectionTokenCount);
		Assert.Equal(1, Data.VideosWatchedForToken);

		ClickOn("Okay");
		tokenVideo = EngineHost.Draws.Where(d => d.Text == "Video").ElementAt(1);
		EngineHost.Click(tokenVideo.Rect.center.x, tokenVideo.Rect.center.y);
		// Reports the video as not watched, so no token is added.
		Ads.Instance.HandleVideoAdWatched(false, "Cheat");
		EngineHost.RunFor(1.5f);
		Assert.Null(Find("Thanks for Watching!"));
		Assert.Equal(1, Data.ResurrectionTokenCount);
	}

	[Fact]
	public void FreeStuff_FacebookConnectLikeAndInviteEachReward_ConnectAndLikeOnce()
	{
		OpenShop();
		ClickOn("Gimme");
		ClickOn("\u2005Like");
		Assert.NotNull(Find("Sign In First!"));
		ClickOn("Okay");

		// A fake Facebook service: login returns an id, the likes query returns one like, an app
		// request returns two recipients, and anything else returns empty JSON.
		FB.Service = r => r.StartsWith("LOGIN") ? "7" : r.Contains("likes") ? "{\"likes\":{\"data\":[{\"id\":\"1\"}]}}" : r.StartsWith("APPREQUEST") ? "{\"to\":[\"1\",\"2\"]}" : "{}";
		ClickOn("\u2005Connect");
		Assert.True(NORVEVOFacebookManager.Instance.IsLoggedIn);
		Assert.Equal(500, Data.CoinCount);
		ClickOn("\u2005Connect");
		Assert.NotNull(Find("Already logged in!"));
		ClickOn("Okay");
		NORVEVOFacebookManager.Instance.SignOut();
		// Signing out and connecting again does not pay the 500 twice.
		ClickOn("\u2005Connect");
		Assert.True(NORVEVOFacebookManager.Instance.IsLoggedIn);
		Assert.Equal(500, Data.CoinCount);

		// A like pays 250 (500 to 750), and only once.
		ClickOn("\u2005Like");
		Assert.Equal(750, Data.CoinCount);
		ClickOn("\u2005Like");
		Assert.NotNull(Find("Already Liked!"));
		ClickOn("Okay");

		// Inviting two friends pays 200 (750 to 950).
		ClickOn("\u2005Invite");
		Assert.NotNull(Find("You invited 2 friends!"));
		Assert.Equal(950, Data.CoinCount);
	}

	[Fact]
	public void Gold_GimmeAndBuyGoldSwapTheList_BackPopsToTheShop()
	{
		OpenShop();
		ClickOn("Buy Gold");
		// Inside the GoldMenu, Gimme and Buy Gold swap the list in place, so the stack still holds
		// one GoldMenu.
		ClickOn("Gimme");
		Assert.Equal(ItemSlotType.FreeStuff, GoldList);
		Assert.NotNull(Find("Free Gold"));
		ClickOn("Buy Gold");
		Assert.Equal(ItemSlotType.Gold, GoldList);
		Assert.Equal(new[] { "MainMenu", "ShopMenu", "GoldMenu" }, Stack());
		ClickOn("Back");
		Assert.IsType<ShopMenu>(Top);
	}

	[Fact]
	public void MenuState_LeavingAndComingBackKeepsTheSlotItemAndList()
	{
		OpenShop(Level2);
		ClickOn("Helm");
		ClickOn("_LeftArrowTexture");
		// Pushing Settings and pressing Escape leaves the shop and comes back. The slot, the shown
		// item and the chosen list are all kept.
		Scenes.Push("SettingsMenu");
		EngineHost.RunFor(1f);
		EngineHost.KeyDown(KeyCode.Escape);
		EngineHost.RunFor(1f);
		Assert.Equal(ItemSlotType.Helm, Assert.IsType<FancyItemShopMenu>(Top).ItemSlotType);
		Assert.NotNull(Find("Rusty Bucket"));
		Assert.Null(Find("Barbarian Destroyer"));

		ClickOn("Back");
		ClickOn("Gimme");
		Scenes.Push("SettingsMenu");
		EngineHost.RunFor(1f);
		EngineHost.KeyDown(KeyCode.Escape);
		EngineHost.RunFor(1f);
		Assert.Equal(ItemSlotType.FreeStuff, GoldList);
	}

	[Fact]
	public void Scrolling_StaysWithinTheContent_ADragIsNoClick_AShortDragSettlesBack()
	{
		OpenShop(Level2);
		float top = Find("Ye Shoppe!").Rect.y;
		// Dragging down at the top does not move the list past its start.
		Drag(300, 700, 300, 900);
		Assert.Equal(top, Find("Ye Shoppe!").Rect.y, 1);
		// An 800 px upward drag still stops at 110 px, and releasing over the list does not count
		// as a click.
		Drag(620, 900, 620, 100);
		Assert.Equal(top - 110f, Find("Ye Shoppe!").Rect.y, 1);
		Assert.IsType<ShopMenu>(Top);

		ClickOn("Axe");
		// A 150 px rightward drag over 30 frames falls short of paging, and Legend Axe settles
		// back.
		Drag(250, 450, 400, 450, 30);
		Assert.NotNull(Find("Legend Axe"));
		Assert.Null(Find("Wood Axe"));

		OpenShop(data => { data.TutorialStage = Stages.ClickBuyButton; data.WantsToGoToShop = true; });
		top = Find("Ye Shoppe!").Rect.y;
		// The scene opens at the ClickBuyButton stage, and the stage is then set to 3 before
		// dragging, when the test expects the list to scroll.
		Data.TutorialStage = Stages.TutorialStage3;
		Drag(620, 900, 620, 100);
		Assert.Equal(top - 110f, Find("Ye Shoppe!").Rect.y, 1);
	}
}
