using System;
using UnityEngine;

/// <summary>
/// The IMGUI pieces every menu shares: dialogs, buttons, displays, textures, sounds and the
/// prompts built on them. Created once and kept across scenes; the menus draw its pieces from
/// their own OnGUI.
/// </summary>
public class SharedUI : MonoBehaviour
{
	private const string _ComboOfferItemID = "IntroOffer";

	private const string _InviteFriendsItemID = "SocialInvite";

	private static SharedUI _Instance;

	public Texture2D CoinBagTexture;

	public Texture2D CoinTexture;

	public Texture2D ResurrectionTokenTexture;

	public Texture2D NewLabelTexture;

	public AudioClip ButtonPressClip;

	public AudioClip MenuSlideClip;

	public AudioClip NotEnoughGoldClip;

	public AudioClip PopUpSlideInClip;

	public AudioClip PopUpSlideOutClip;

	public AudioClip PurchaseItemClip;

	public AudioClip MainMenuMusic;

	public AudioClip ShopMusic;

	public AudioClip TutorialWrongButtonClip;

	public Material DesaturatedMaterial;

	public PopupDialog PopupDialog = new PopupDialog();

	public InstantPurchase InstantPurchase = new InstantPurchase();

	public PrettyButton BackButton = new PrettyButton { ButtonRect = new Rect(20.0f, 850.0f, 180.0f, 90.0f), Text = "Back" };

	public PrettyButton FacebookConnectButton = new PrettyButton { ButtonRect = new Rect(20.0f, 850.0f, 280.0f, 90.0f), Text = "Connect" };

	public PrettyButton FacebookInviteButton = new PrettyButton { ButtonRect = new Rect(20.0f, 850.0f, 280.0f, 90.0f), Text = "Invite" };

	public PlayerLevelDisplay PlayerLevelDisplay = new PlayerLevelDisplay();

	public MissionDisplay MissionDisplay = new MissionDisplay();

	public PlayerGoldAndLevelDisplay PlayerGoldAndLevelDisplay = new PlayerGoldAndLevelDisplay();

	public DailyMissionDisplay DailyMissionDisplay = new DailyMissionDisplay();

	public SkipMissionDialog SkipMissionDialog = new SkipMissionDialog();

	/// <summary>
	/// 0 to 1 with an overshoot near the end, for panels sliding into place.
	/// </summary>
	public AnimationCurve SlideBounceCurve = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(0.7f, 1.08f), new Keyframe(1.0f, 1.0f));

	public DancingUIParams Figure8Dance = new DancingUIParams();

	[SerializeField]
	private PrettyButton _CancelButton = new PrettyButton { ButtonRect = new Rect(470.0f, 10.0f, 80.0f, 80.0f), Text = "X" };

	[SerializeField]
	private Texture2D _VellumTexture;

	[SerializeField]
	private Texture2D _GrayVellumTexture;

	[SerializeField]
	private Texture2D _TintedBackgroundTexture;

	[SerializeField]
	private Texture2D _WhiteTexture;

	[SerializeField]
	private Color _FullScreenTintColor = new Color(0.0f, 0.0f, 0.0f, 0.6f);

	public static SharedUI Instance
	{
		get
		{
			if (!_Instance)
			{
				_Instance = (SharedUI)Instantiate(Resources.Load("SharedUI", typeof(SharedUI)));
				DontDestroyOnLoad(_Instance.gameObject);
			}
			return _Instance;
		}
	}

	public void EnsureLoaded()
	{
	}

	/// <summary>
	/// A new renderer of that name, for a menu to show an item in; the menu destroys it.
	/// </summary>
	public OffscreenItemRendering CreateOffscreenItemRenderer(string inName)
	{
		return new GameObject(inName).AddComponent<OffscreenItemRendering>();
	}

	#region Drawing
	public void DrawVellum(Rect inRect)
	{
		GUI.DrawTexture(inRect, _VellumTexture);
	}

	public void DrawGrayVellum(Rect inRect)
	{
		GUI.DrawTexture(inRect, _GrayVellumTexture);
	}

	public void DrawTintedBackground(Rect inRect)
	{
		GUI.DrawTexture(inRect, _TintedBackgroundTexture);
	}

	public void DrawFullScreenTint()
	{
		DrawColorRect(new Rect(0.0f, 0.0f, BaseMenu.MenuWidth, BaseMenu.MenuHeight), _FullScreenTintColor);
	}

	public void DrawColorRect(Rect inRect, Color inColor)
	{
		Color previousColor = GUI.color;
		GUI.color = inColor;
		GUI.DrawTexture(inRect, _WhiteTexture);
		GUI.color = previousColor;
	}

	/// <summary>
	/// A dancing "new" label when an item has been newly unlocked; nothing otherwise.
	/// </summary>
	public void DrawItemNewnessLabel(Rect inRect, ItemStatus inNewnessStatus)
	{
		if (inNewnessStatus == ItemStatus.NewlyUnlocked)
		{
			Figure8Dance.DrawTexture(inRect, NewLabelTexture);
		}
	}

	public bool DoCancelButton(Vector2 inOffset)
	{
		return _CancelButton.DoGUI(inOffset);
	}
	#endregion

	#region Prompts
	public void ShowNotEnoughGold(Action<int> inOnChoice)
	{
		PopupDialog.ShowWithHeader(LM.Localize("Not Enough Gold!"), LM.Localize("Would you like to get more gold?"), "No", "Yes", inOnChoice);
	}

	public void ShowNotEnoughRessurectionTokens(InstantPurchase.HandlePurchaseDelegate inOnPurchase, string inItemID)
	{
		InstantPurchase.Show(LM.Localize("Not Enough Tokens!"), ItemManager.Instance.GetItemByID(inItemID), inOnPurchase);
	}

	/// <summary>
	/// The combo offer: the intro pack in the instant purchase panel.
	/// </summary>
	public void ShowInstantComboPurchase(InstantPurchase.HandlePurchaseDelegate inOnPurchase)
	{
		InstantPurchase.Show(LM.Localize("Special Offer!"), ItemManager.Instance.GetItemByID(_ComboOfferItemID), inOnPurchase);
	}

	public void PromptToConnectToFacebook()
	{
		PopupDialog.ShowWithHeader(LM.Localize("Facebook Connect"), LM.Localize("Connect with Facebook to compete against your friends and see their high scores!"), "Not Yet", "Yes!", HandleConnectToFacebookChoice);
	}

	public void PromptToInviteFriends()
	{
		PopupDialog.ShowWithHeader(LM.Localize("Invite Friends"), LM.Localize("Invite your friends to play and earn a reward!"), "Not Now", "Invite!", HandleInviteFriendsChoice);
	}

	private void HandleConnectToFacebookChoice(int inOptionIndex)
	{
		if (inOptionIndex == 1)
		{
			NORVEVOFacebookManager.Instance.LoginWithPermissions(NORVEVOFacebookManager.DesiredReadPermissions, NORVEVOFacebookManager.DesiredPostPermissions, HandleFacebookConnected, HandleFacebookConnectFailed);
		}
	}

	private void HandleFacebookConnected()
	{
		PersistentPlayerData.Instance.CacheFacebookDataIfNecessary();
	}

	private void HandleFacebookConnectFailed(string inError)
	{
		PopupDialog.ShowWithHeader(LM.Localize("Facebook Connect"), LM.Localize("Could not connect to Facebook.") + "\n" + inError, "Okay");
	}

	private void HandleInviteFriendsChoice(int inOptionIndex)
	{
		if (inOptionIndex == 1)
		{
			NORVEVOFacebookManager.Instance.InviteFriends((inError, inInviteCount) => HandleFriendInviteResponse(inError, inInviteCount, ItemManager.Instance.GetItemByID(_InviteFriendsItemID)), null);
		}
	}
	#endregion

	#region Results
	/// <summary>
	/// Replaces the "Purchasing..." dialog with the outcome of the store purchase.
	/// </summary>
	public void HandleIAPComplete(IAPManager.Error inError)
	{
		if (inError == IAPManager.Error.Success)
		{
			PopupDialog.ShowWithHeader(LM.Localize("Purchase Complete!"), LM.Localize("Thank you for your purchase!"), "Okay");
		}
		else
		{
			PopupDialog.ShowWithHeader(LM.Localize("Purchase Failed"), LM.Localize("The purchase could not be completed."), "Okay");
		}
	}

	/// <summary>
	/// After a rewarded video: the reward is kept and the player thanked.
	/// </summary>
	public void HandleAdWatched()
	{
		PersistentPlayerData.Instance.Save();
		PopupDialog.ShowWithHeader(LM.Localize("Thanks for Watching!"), LM.Localize("Enjoy your reward!"), "Okay");
	}

	/// <summary>
	/// Friends invited for an item earn it once per friend; an error is shown, a cancelled invite
	/// (no friend, no error) shows nothing.
	/// </summary>
	public void HandleFriendInviteResponse(string inError, int inInviteCount, ItemData inItem)
	{
		if (!string.IsNullOrEmpty(inError))
		{
			PopupDialog.ShowWithHeader(LM.Localize("Invite Failed"), inError, "Okay");
		}
		else if (inInviteCount > 0)
		{
			ItemManager.Instance.HandleSpecialRequirementItemObtained(inItem.IDString, inInviteCount);
			PopupDialog.ShowWithHeader(LM.Localize("Thanks!"), string.Format(LM.Localize("You invited {0} friends!"), inInviteCount), "Okay");
		}
	}
	#endregion

	#region NGUI
	private NGUIPopupMenu _NGUIComboPurchasePopup;

	/// <summary>
	/// The prefab NGUIRoot.Instance copies when the scene has no root.
	/// </summary>
	public NGUIRoot NGUIRoot
	{
		get { return Resources.Load("NGUIRoot", typeof(NGUIRoot)) as NGUIRoot; }
	}

	public bool IsShowingInstantComboPurchase
	{
		get { return _NGUIComboPurchasePopup; }
	}

	public NGUIPopupMenu ShowNGUIPopupDialog(string inHeader, string inPrompt, string inOption0, NGUIPopupMenu.HandleOptionDelegate inHandleOption = null)
	{
		return ShowNGUIPopupDialog(new PopupParams { Header = inHeader, Prompt = inPrompt, Option0 = inOption0 }, inHandleOption, null, null);
	}

	/// <summary>
	/// A new popup under inParent, or under the NGUI root when none is given.
	/// </summary>
	public NGUIPopupMenu ShowNGUIPopupDialog(PopupParams inPopupParams, NGUIPopupMenu.HandleOptionDelegate inHandleOption, Action inClosedAction, Transform inParent)
	{
		NGUIPopupMenu popup = CreateNGUIObject<NGUIPopupMenu>(inParent);
		popup.Show(inPopupParams, inHandleOption, inClosedAction);
		return popup;
	}

	public void ShowNGUIPostUpdateMessage()
	{
		CreateNGUIObject<NGUIPostUpdateMessage>(null).Show();
	}

	public void ShowNGUIInfoPane()
	{
		ShowNGUIPopupDialog(LM.Localize("About"), LM.Localize("Version") + " " + VersionInfo.Instance.Version, "Okay");
	}

	public void ShowNGUIInstantComboPurchase()
	{
		_NGUIComboPurchasePopup = ShowNGUIPurchaseOffer(LM.Localize("Special Offer!"), ItemManager.Instance.GetItemByID(_ComboOfferItemID), delegate {
			PersistentPlayerData.Instance.HasPurchasedIntroComboPack = true;
		}, null, null);
	}

	/// <summary>
	/// Offers the currency's first store pack when purchases are allowed; otherwise inOnClosed runs
	/// at once. inOnClosed runs when the offer closes.
	/// </summary>
	public void ShowBuyCurrencyPopupIfAllowed(CurrencyType inCurrencyType, Transform inParent, Action inOnClosed)
	{
		ItemData pack = inCurrencyType != CurrencyType.Rez ? null
			: ItemManager.Instance.GetItemsForSlot(ItemSlotType.ResurrectionToken).Find(item => item.SpecialRequirement == SpecialRequirement.RealMoney);
		if (TuningVariables.Instance.IsIAPAllowed && pack != null)
		{
			ShowNGUIPurchaseOffer(LM.Localize("Not Enough Tokens!"), pack, null, inOnClosed, inParent);
		}
		else if (inOnClosed != null)
		{
			inOnClosed();
		}
	}

	public void NGUIPromptToConnectToFacebook()
	{
		PopupParams popupParams = new PopupParams { Header = LM.Localize("Facebook Connect"), Prompt = LM.Localize("Connect with Facebook to compete against your friends and see their high scores!"), Option0 = "Not Yet", Option1 = "Yes!" };
		ShowNGUIPopupDialog(popupParams, delegate(int inOption, NGUIPopupMenu inPopupMenu) {
			if (inOption == 1)
			{
				NORVEVOFacebookManager.Instance.LoginWithPermissions(NORVEVOFacebookManager.DesiredReadPermissions, NORVEVOFacebookManager.DesiredPostPermissions, HandleFacebookConnected,
					inError => ShowNGUIPopupDialog(LM.Localize("Facebook Connect"), LM.Localize("Could not connect to Facebook.") + "\n" + inError, "Okay"));
			}
		}, null, null);
	}

	/// <summary>
	/// Asian glyphs print wider, so their labels take a smaller font.
	/// </summary>
	public void AdjustUILabelForAsian(UILabel inLabel, float inScale)
	{
		inLabel.fontSize = Mathf.RoundToInt(inLabel.fontSize * inScale);
	}

	public ClickBlocker ShowClickBlocker(Transform inRoot, ClickBlocker.Reason inReason)
	{
		GameObject blockerObject = new GameObject("ClickBlocker");
		blockerObject.transform.parent = inRoot;
		ClickBlocker blocker = blockerObject.AddComponent<ClickBlocker>();
		blocker.BlockReason = inReason;
		return blocker;
	}

	// Buy sends inItem to the store and runs inOnBuy; without the store's price it says the store
	// can't be reached.
	private NGUIPopupMenu ShowNGUIPurchaseOffer(string inHeader, ItemData inItem, Action inOnBuy, Action inClosedAction, Transform inParent)
	{
		PopupParams popupParams = new PopupParams { Header = inHeader, Prompt = (inItem.Name + " " + inItem.FormattedRealMoneyPrice).TrimEnd(), Option0 = "No", Option1 = "Buy" };
		return ShowNGUIPopupDialog(popupParams, delegate(int inOption, NGUIPopupMenu inPopupMenu) {
			if (inOption == 1 && string.IsNullOrEmpty(inItem.FormattedRealMoneyPrice))
			{
				ShowNGUIPopupDialog(LM.Localize("No Internet Connection!"), LM.Localize("You must be connected to the internet to make in app purchases"), "Okay");
			}
			else if (inOption == 1)
			{
				IAPManager.Instance.Purchase(inItem.IDString, 1, null);
				if (inOnBuy != null)
				{
					inOnBuy();
				}
			}
		}, inClosedAction, inParent);
	}

	// A copy of the prefab Resources/<T> under inParent, or under the NGUI root.
	private T CreateNGUIObject<T>(Transform inParent) where T : Component
	{
		T created = (T)Instantiate(Resources.Load(typeof(T).Name, typeof(T)));
		created.transform.parent = inParent != null ? inParent : global::NGUIRoot.Instance.RootTransform;
		return created;
	}
	#endregion
}
