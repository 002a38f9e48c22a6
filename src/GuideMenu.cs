/*
 * A menu screen drawn with Unity's immediate-mode GUI. It shows an upcoming-features panel, a
 * studio panel, and email, Facebook, leaderboard and main-menu buttons. Start localizes and
 * color-wraps all panel text once and derives tag-free shadow copies. OnGUI then redraws from
 * those cached strings on every GUI event. Update advances the base menu's transition each frame,
 * and OnGUI uses IsTransitioning to ignore the back action while a transition runs.
 */
using UnityEngine;


public class GuideMenu : BaseMenu
{
    [SerializeField] private GUIStyle _HeaderStyle;
    [SerializeField] private GUIStyle _ContentStyle;
    [SerializeField] private PrettyButton _MainMenuButton;
    [SerializeField] private PrettyButton _EmailButton;
    [SerializeField] private PrettyButton _FacebookButton;
    [SerializeField] private PrettyButton _LeaderboardButton;
    [SerializeField] private Texture2D _GameCenterIcon;
    [SerializeField] private Texture2D _GameCircleIcon;
    
    [SerializeField] private Rect _BackgroundRect = new Rect(0, 0, 640, 960);
    [SerializeField] private Vector2 _HeaderShadowOffset = new Vector2(2, 2);
    [SerializeField] private Vector2 _ContentStyleOffset = new Vector2(2, 2);
    [SerializeField] private Rect _TopHeaderRect             = new Rect(0, 0, 640, 80);
    [SerializeField] private Rect _TopContentRect            = new Rect(0, 0, 640, 80);
    [SerializeField] private Rect _TopBackgroundRect         = new Rect(0, 200, 640, 80);
    [SerializeField] private Rect _MiddleHeaderRect       = new Rect(0, 200, 640, 80);
    [SerializeField] private Rect _MiddleContentRect      = new Rect(0, 200, 640, 80);
    [SerializeField] private Rect _MiddleBackgroundRect   = new Rect(0, 200, 640, 80);

    /// <summary>
    /// Each pair below holds a color-tagged string and its copy with the tags stripped. They are
    /// built once in Start, so OnGUI, which runs several times per frame, does no localization or
    /// string concatenation.
    /// </summary>
    private string _ComingSoon;
    private string _ComingSoonShadow;
    private string _ComingSoonItems;
    private string _ComingSoonItemsShadow;
    private string _PelteRa;
    private string _PelteRaShadow;
    private string _PelteRaDesc;
    private string _PelteRaDescShadow;

    private void Start()
    {
        // Sets the icon in Start, so the leaderboard button already has the right icon on the
        // first OnGUI pass.
        UpdateLeaderboardIcon();
        InitBaseMenu();
        Analytics.Instance.SendEvent("Entered Guide");

        _ComingSoon                     = "<color=#e0b91b>" + LM.Localize("Coming Soon") + "</color>";
        // The shadow copy has no color tags, so the same text can be drawn offset behind the
        // colored label without carrying its color.
        _ComingSoonShadow               = UIUtils.GetWithoutColorTags(_ComingSoon);
        _ComingSoonItems                = "<color=#e09a1f>- " + LM.Localize("Ride a wooly mammoth") + "\n- " + LM.Localize("Slay New Enemies") + "\n- " + LM.Localize("Trigger Combos") + "\n- " + LM.Localize("Customize Max") + "\n- " + LM.Localize("More Hilarity") + "\n- " + LM.Localize("Features You Ask") + "</color>";
        _ComingSoonItemsShadow          = UIUtils.GetWithoutColorTags(_ComingSoonItems);
        _PelteRa                       = "<color=#199ce3>PelteRa</color>";
        _PelteRaShadow                 = UIUtils.GetWithoutColorTags(_PelteRa);
        _PelteRaDesc                   = "<color=#9fcae0>" + LM.Localize("We Are Independent") + LM.Localize("Max Axe is our first") + LM.Localize("We are excited") + LM.Localize("Thanks for Playing") + "</color>";
        _PelteRaDescShadow             = UIUtils.GetWithoutColorTags(_PelteRaDesc);
    }

    private void UpdateLeaderboardIcon()
    {
        // Only the Apple and Amazon stores change the icon. Any other store value leaves the
        // button's serialized icon unchanged.
        switch(PlatformInfoManager.Instance.PlatformAppStore)
        {
            case PlatformAppStore.AppleAppStore:
                _LeaderboardButton.IconTexture = _GameCenterIcon;
                break;
            case PlatformAppStore.AmazonAppStore:
                _LeaderboardButton.IconTexture = _GameCircleIcon;

                break;
        }
    }

    private void Update()
    {
        UpdateTransition();
    }

    private void OnGUI()
    {
        DoBaseMenuGUI();

        // Draw order sets the layering: the vellum first, then the two tinted panels, then labels
        // and buttons on top.
        SharedUI.Instance.DrawVellum(_BackgroundRect);
        SharedUI.Instance.DrawTintedBackground(_TopBackgroundRect);
        SharedUI.Instance.DrawTintedBackground(_MiddleBackgroundRect);

        UIUtils.LabelWithDropShadow(_TopHeaderRect, _ComingSoon, _ComingSoonShadow, _HeaderStyle, _HeaderShadowOffset);
        UIUtils.LabelWithDropShadow(_TopContentRect, _ComingSoonItems, _ComingSoonItemsShadow, _ContentStyle, _ContentStyleOffset);

        UIUtils.LabelWithDropShadow(_MiddleHeaderRect, _PelteRa, _PelteRaShadow, _HeaderStyle, _HeaderShadowOffset);
        UIUtils.LabelWithDropShadow(_MiddleContentRect, _PelteRaDesc, _PelteRaDescShadow, _ContentStyle, _ContentStyleOffset);

        if(_EmailButton.DoGUI())
        {
            Application.OpenURL("mailto:info@game-studio.example?subject=Max%20Axe");
        }

        if(_FacebookButton.DoGUI())
        {
            NORVEVOFacebookManager.Instance.SendUserToProfile(NORVEVOFacebookManager.FanPageFacebookID);
        }

        if(_LeaderboardButton.DoGUI())
        {
            LeaderboardManager.Instance.ShowGlobalLeaderboard(MaxAxeGame.ScoreLeaderboardName);
        }

        // OnGUI runs once per GUI event, and Input.GetKeyDown stays true for the whole frame. The
        // Event.current.type check limits the Escape path to the KeyDown event instead of also
        // firing on layout and repaint events.
        if( _MainMenuButton.DoGUI() || ( Input.GetKeyDown(KeyCode.Escape) && Event.current.type == EventType.KeyDown ) )
        {
            // Ignoring the action while IsTransitioning keeps a second press during the scroll-off
            // from popping another menu.
            if(!IsTransitioning)
            {
                MenuManager.Instance.PopMenu(MenuTransitionType.ScrollOffToRight);
                MenuManager.Instance.ReenableCamera();
            }
        }
    }
}
