/*
 * Runs the game's main menu screen with Unity's immediate-mode GUI. Start is a coroutine that sets
 * the frame rate, loads the shared singleton services and waits briefly. It then either jumps to
 * the shop or plays the menu music and may offer the combo pack, and finally turns on drawing
 * through _DoGUI. OnGUI draws the title and the play button, and from tutorial stage 3 it also
 * draws the shop, guide, missions, settings, Facebook and tickle buttons, each of which pushes a
 * menu or calls a shared UI service. The combo purchase and Facebook connect flows run through
 * callbacks that share the popup dialog and the ShouldShowPlayButton flag.
 */
#define ALLOW_LOGGING

using System.Collections;
using UnityEngine;

/// <summary>
/// Inherits from BaseMenu and calls its InitBaseMenu, DoBaseMenuGUI, UpdateTransition and
/// IsTransitioning from Start, OnGUI and Update.
/// </summary>
public class MainMenu : BaseMenu
{
    /// <summary>
    /// The inline Rect and offset values here are defaults; values serialized in the scene take
    /// their place.
    /// </summary>
    [SerializeField]
    private Rect _TitleRect = new Rect(0f, 300f, 640f, 150f);

    [SerializeField]
    private Texture2D _TitleTexture;

    [SerializeField]
    private Rect _PlayButtonRect = new Rect(0f, 300f, 640f, 150f);

    [SerializeField]
    private GUIStyle _PlayButtonStyle;

    /// <summary>
    /// The NonEnglish styles are used with localized text when _IsNonEnglish is true, while the
    /// plain styles are drawn with empty text.
    /// </summary>
    [SerializeField]
    private GUIStyle _NonEnglishPlayButtonStyle;

    [SerializeField]
    private Texture2D _LoadingTexture;

    [SerializeField]
    private Rect _LoadingRect = new Rect(0f, 300f, 640f, 150f);

    [SerializeField]
    private GUIStyle _NonEnglishLoadingStyle;

    [SerializeField]
    private Vector2 _NonEnglishLoadingShadowOffset = new Vector2(2f, 2f);

    [SerializeField]
    private GUIStyle _ShopButtonStyle;

    [SerializeField]
    private GUIStyle _NonEnglishShopButtonStyle;

    [SerializeField]
    private Rect _ShopButtonRect = new Rect(0f, 300f, 640f, 150f);

    [SerializeField]
    private Rect _NewLabelRect = new Rect(0f, 300f, 640f, 150f);

    [SerializeField]
    private GUIStyle _GuideButtonStyle;

    [SerializeField]
    private Rect _GuideButtonRect = new Rect(0f, 300f, 640f, 150f);

    [SerializeField]
    private GUIStyle _GoToMissionsStyle;

    [SerializeField]
    private Rect _GoToMissionsRect = new Rect(0f, 300f, 640f, 150f);

    [SerializeField]
    private GUIStyle _TickleStyle;

    [SerializeField]
    private Rect _TickleRect = new Rect(0f, 0f, 300f, 300f);

    [SerializeField]
    private GUIStyle _SettingsButtonStyle;

    [SerializeField]
    private Rect _SettingsButtonRect = new Rect(0f, 0f, 300f, 300f);

    [SerializeField]
    private Vector2 _FacebookConnectOffset = new Vector2(0f, 0f);

    [SerializeField]
    private Vector2 _FacebookInviteOffset = new Vector2(0f, 0f);

    /// <summary>
    /// Nothing in this class sets this to false; the Facebook response handlers set it back to true
    /// when they close the connect dialog.
    /// </summary>
    public bool ShouldShowPlayButton = true;

    /// <summary>
    /// Read once in Start and passed to DrawItemNewnessLabel on every OnGUI pass, so it is not
    /// refreshed while this menu stays open.
    /// </summary>
    private ItemStatus _ItemNewnessStatus;

    private PlayerMannequin _PlayerMannequin;

    /// <summary>
    /// False until the end of Start, and OnGUI draws nothing while it is false.
    /// </summary>
    private bool _DoGUI;

    /// <summary>
    /// Scene name that StartNeverPlayedTutorial loads.
    /// </summary>
    [SerializeField]
    private string _OpeningTutorialLevel = "FirstPlay";

    private bool _IsNonEnglish;

    private IEnumerator Start()
    {
        // Any language other than English uses localized text with its own styles. English uses
        // the plain styles with empty text.
        _IsNonEnglish = LocalizationManager.Instance.CurrentLanguage != SystemLanguage.English;
        if (PlatformInfoManager.Instance.IsPlatformSlow)
        {
            Application.targetFrameRate = 20;
        }
        else
        {
            Application.targetFrameRate = 60;
        }
        LocalizationManager.Instance.EnsureLoaded();
        PoolingManager.Instance.EnsuredLoaded();
        LocalNotificationManager.Instance.EnsureLoaded();
        GameClock.Instance.IsPaused = false;
        MenuManager.Instance.SetOnlyMenu(this);
        SharedUI.Instance.EnsureLoaded();
        TutorialTextManager.Instance.EnsureLoaded();
        Ads.Instance.EnsureLoaded();
        NORVEVOTwitterManager.Instance.Init("YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET");
        // Passes ItemManager.UpdatePricesOfIAPs as the callback, so item prices are updated once
        // product data arrives. HandlePurchaseComboPopupPurchase later reads one of those prices.
        IAPManager.Instance.RefreshProductData(ItemManager.Instance.UpdatePricesOfIAPs);
        // InitBaseMenu runs only after this short wait, once the services above have been started.
        yield return new WaitForSeconds(0.2f);
        InitBaseMenu();
        // The global listener volume follows the saved sound-effect level, while the music below
        // is played at its own saved level.
        AudioListener.volume = PersistentPlayerData.Instance.SFXLevel;
        // Going straight to the shop skips the menu music and the combo offer.
        if (PersistentPlayerData.Instance.WantsToGoToShop)
        {
            GoToShopImmediately();
        }
        else if (Intro.HasPlayedIntro)
        {
            UIAudioManager.Instance.PlayMusic(SharedUI.Instance.MainMenuMusic, PersistentPlayerData.Instance.MusicLevel);
            if (PersistentPlayerData.Instance.IsTimeToShowComboOfferOnMainMenu())
            {
                SharedUI.Instance.ShowInstantComboPurchase(new InstantPurchase.HandlePurchaseDelegate(HandlePurchaseComboPopupPurchase));
            }
        }
        _ItemNewnessStatus = PersistentPlayerData.Instance.GetNewestForSaleStatusOfAnyType();
        // Start stops here with an exception unless the scene holds an object tagged
        // PlayerMannequin that carries a PlayerMannequin component.
        _PlayerMannequin = GameObject.FindGameObjectWithTag("PlayerMannequin").GetComponent<PlayerMannequin>();
        PersistentPlayerData.Instance.CacheFacebookDataIfNecessary();
        // Set last, because OnGUI reads the mannequin and newness status and must draw nothing
        // until Start has set them.
        _DoGUI = true;
    }

    /// <summary>
    /// Callback for the offline dialog, which ignores the option index.
    /// </summary>
    private void HandleNoConnectivity(int inOption)
    {
        // After the offline dialog is dismissed, the combo offer is shown again.
        SharedUI.Instance.InstantPurchase.SlideIn();
    }

    /// <summary>
    /// Callback for the combo offer popup; when inDidBuy is false it does nothing.
    /// </summary>
    private void HandlePurchaseComboPopupPurchase(bool inDidBuy)
    {
        if (inDidBuy)
        {
            ItemData itemByID = ItemManager.Instance.GetItemByID("IntroOffer");
            // An empty formatted price is taken as no store data, so an offline dialog is shown
            // instead of a purchase.
            if (string.IsNullOrEmpty(itemByID.FormattedRealMoneyPrice))
            {
                SharedUI.Instance.PopupDialog.ShowWithHeader(LM.Localize("No Internet Connection!"), LM.Localize("You must be connected to the internet to make in app purchases"), "Okay", HandleNoConnectivity);
            }
            else
            {
                // The result goes to SharedUI.HandleIAPComplete, and the please-wait dialog is
                // shown right after the request. The intro pack is flagged as bought as soon as
                // the purchase is requested, before any result arrives.
                IAPManager.Instance.Purchase(itemByID.IDString, 1, SharedUI.Instance.HandleIAPComplete);
                SharedUI.Instance.PopupDialog.ShowWithHeader(LM.Localize("Purchasing") + "...", LM.Localize("Please Wait") + "...");
                SharedUI.Instance.PopupDialog.SlideIn();
                PersistentPlayerData.Instance.HasPurchasedIntroComboPack = true;
            }
        }
    }

    /// <summary>
    /// Runs each frame to advance the menu transition and to give the notification manager its
    /// per-frame update.
    /// </summary>
    private void Update()
    {
        UpdateTransition();
        LocalNotificationManager.Instance.Update();
        if (UnityEngine.Input.GetKeyDown(KeyCode.S))
        {
            LocalizationManager.Instance.SetupLocalizationFromLanguage(SystemLanguage.French);
        }
    }

    /// <summary>
    /// Public entry point for the Facebook prompt. The player's answer arrives in
    /// HandleFacebookConnectOptionResponse.
    /// </summary>
    public void SuggestFacebookConnect()
    {
        SharedUI.Instance.PopupDialog.ShowWithHeader(LM.Localize("Facebook Connect"), LM.Localize("Connect with Facebook to compete against your friends and see their high scores!"), "Not Yet", "Yes!", HandleFacebookConnectOptionResponse);
        SharedUI.Instance.PopupDialog.SlideIn();
        // The dialog stays up after a choice so it can cover the login; each handler below slides
        // it out itself.
        SharedUI.Instance.PopupDialog.ShouldHideOnChoice = false;
    }

    private void StartTest()
    {
        Application.LoadLevelAsync("MountTest");
    }

    private void GoToShopImmediately()
    {
        // The request is cleared first so the shop is entered only once per request.
        PersistentPlayerData.Instance.WantsToGoToShop = false;
        MenuManager.Instance.PushMenu("ShopMenu", MenuTransitionType.None);
        // The menu camera is turned off after the shop is pushed. GotoGuide and GoToSettingsMenu
        // do the same, while GoToMissionMenu and the shop button in OnGUI leave it on.
        MenuManager.Instance.DisableCamera();
    }

    private void GotoGuide()
    {
        MenuManager.Instance.PushMenu("GuideMenu", MenuTransitionType.ScrollInFromRight);
        MenuManager.Instance.DisableCamera();
    }

    /// <summary>
    /// Loads the tutorial scene asynchronously. While Application.isLoadingLevel is true, OnGUI
    /// shows only the loading label.
    /// </summary>
    private void StartNeverPlayedTutorial()
    {
        Application.LoadLevelAsync(_OpeningTutorialLevel);
    }

    private void GoToMissionMenu()
    {
        MenuManager.Instance.PushMenu("MissionUpdateMenu", MenuTransitionType.ScrollInFromLeft);
    }

    private void GoToSettingsMenu()
    {
        MenuManager.Instance.PushMenu("SettingsMenu", MenuTransitionType.ScrollInFromRight);
        MenuManager.Instance.DisableCamera();
    }

    private void OnGUI()
    {
        if (_DoGUI)
        {
            // The base menu GUI is drawn first, so the title and buttons below are drawn on top of
            // it.
            DoBaseMenuGUI();
            GUI.DrawTexture(_TitleRect, _TitleTexture);
            // While a level loads, or when the player data is not genuine, only the loading label
            // is drawn.
            if (!Application.isLoadingLevel && PersistentPlayerData.Instance.IsGenuine)
            {
                SharedUI.Instance.PopupDialog.DoGUI();
                // GUI.Button comes before the IsTransitioning test, so the button is still drawn
                // during a transition and only its click is ignored.
                if (ShouldShowPlayButton && !SharedUI.Instance.InstantPurchase.IsVisible && !SharedUI.Instance.PopupDialog.IsVisible && GUI.Button(_PlayButtonRect, _IsNonEnglish ? LM.Localize("Play") : string.Empty, _IsNonEnglish ? _NonEnglishPlayButtonStyle : _PlayButtonStyle) && !IsTransitioning)
                {
                    StartLevelManager.Instance.StartGameAsync();
                }
                // Shop, guide, missions, settings and social buttons appear only from tutorial
                // stage 3 onwards.
                if (PersistentPlayerData.Instance.TutorialStage >= TutorialStage.TutorialStage3)
                {
                    // The combo offer popup is drawn before the buttons below, so its visibility,
                    // checked next, decides whether they appear in this same pass.
                    SharedUI.Instance.InstantPurchase.DoGUI(new Vector2(0f, 0f));
                    // These buttons are hidden while either popup is visible, so a click cannot
                    // reach both.
                    if (!SharedUI.Instance.InstantPurchase.IsVisible && !SharedUI.Instance.PopupDialog.IsVisible)
                    {
                        // Unlike GoToShopImmediately, this pushes the shop with a scroll
                        // transition, keeps the camera on and plays no click sound.
                        if (GUI.Button(_ShopButtonRect, _IsNonEnglish ? LM.Localize("Shoppe") : string.Empty, _IsNonEnglish ? _NonEnglishShopButtonStyle : _ShopButtonStyle))
                        {
                            MenuManager.Instance.PushMenu("ShopMenu", MenuTransitionType.ScrollInFromRight);
                        }
                        if (GUI.Button(_GuideButtonRect, string.Empty, _GuideButtonStyle))
                        {
                            UIAudioManager.Instance.PlayUIAudio(SharedUI.Instance.ButtonPressClip);
                            GotoGuide();
                        }
                        if (GUI.Button(_GoToMissionsRect, string.Empty, _GoToMissionsStyle))
                        {
                            UIAudioManager.Instance.PlayUIAudio(SharedUI.Instance.ButtonPressClip);
                            GoToMissionMenu();
                        }
                        if (GUI.Button(_SettingsButtonRect, string.Empty, _SettingsButtonStyle))
                        {
                            UIAudioManager.Instance.PlayUIAudio(SharedUI.Instance.ButtonPressClip);
                            GoToSettingsMenu();
                        }
                        // The connect button shows until the player is logged in to Facebook, then
                        // the invite button takes its place at its own offset.
                        if (!NORVEVOFacebookManager.Instance.IsLoggedIn)
                        {
                            if (SharedUI.Instance.FacebookConnectButton.DoGUI(_FacebookConnectOffset))
                            {
                                SharedUI.Instance.PromptToConnectToFacebook();
                            }
                        }
                        else if (SharedUI.Instance.FacebookInviteButton.DoGUI(_FacebookInviteOffset))
                        {
                            SharedUI.Instance.PromptToInviteFriends();
                        }
                        SharedUI.Instance.DrawItemNewnessLabel(_NewLabelRect, _ItemNewnessStatus);
                        // Plays the mannequin's Tickle flourish. Start sets _PlayerMannequin
                        // before _DoGUI, so the mannequin is assigned by the time this runs.
                        if (GUI.Button(_TickleRect, string.Empty, _TickleStyle))
                        {
                            _PlayerMannequin.PlayFlourish("Tickle");
                        }
                    }
                }
            }
            else if (_IsNonEnglish)
            {
                // Non-English players see the localized word with a drop shadow, while English
                // players see the loading texture in the same rectangle.
                UIUtils.LabelWithDropShadow(_LoadingRect, LM.Localize("Loading"), _NonEnglishLoadingStyle, _NonEnglishLoadingShadowOffset);
            }
            else
            {
                GUI.Label(_LoadingRect, _LoadingTexture);
            }
        }
    }

    private void HandleFacebookConnectOptionResponse(int inOptionIndex)
    {
        // Records that the intro Facebook popup was seen, whatever the answer.
        PersistentPlayerData.Instance.SetHasSeenIntroFacebookPopup();
        // Index 1 is the second option, "Yes!".
        if (inOptionIndex == 1)
        {
            // The dialog stays up during login. The success and failure handlers both slide it out
            // and set ShouldShowPlayButton to true, so the play button returns either way.
            NORVEVOFacebookManager.Instance.LoginWithPermissions(NORVEVOFacebookManager.DesiredReadPermissions, NORVEVOFacebookManager.DesiredPostPermissions, HandleFacebookConnectSuccess, HandleFacebookConnectFail);
        }
        else
        {
            SharedUI.Instance.PopupDialog.SlideOut();
            ShouldShowPlayButton = true;
        }
    }

    private void HandleFacebookConnectSuccess()
    {
        Debug.Log("Facebook Connect Success!");
        // Sliding the dialog out here matters because ShouldHideOnChoice was turned off when the
        // prompt opened.
        SharedUI.Instance.PopupDialog.SlideOut();
        ShouldShowPlayButton = true;
    }

    private void HandleFacebookConnectFail(string inError)
    {
        Debug.Log("Facebook Connect Error: " + inError);
        // On failure the error is only logged, and the menu goes back to its normal state just as
        // it does on success.
        SharedUI.Instance.PopupDialog.SlideOut();
        ShouldShowPlayButton = true;
    }
}
