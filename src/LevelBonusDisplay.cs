/*
 * Draws one level bonus card with IMGUI and fills it with either a coin award or an unlocked item.
 * SetCoinBonus and SetItemBonus both call EnsureOffscreenItemRendering, which creates an offscreen
 * renderer on first use and points the card's picture at its render texture, and then set the
 * title and description. DoGUI draws every part of the card shifted by the slide offset, and Clear
 * destroys the renderer's GameObject.
 */
using UnityEngine;

[System.Serializable]
public class LevelBonusDisplay
{
    [SerializeField]
    private Rect _BonusBackgroundRect = new Rect(0f, 0f, 32f, 32f);
    [SerializeField]
    private GUIStyle _TitleTextStyle;
    [SerializeField]
    private Rect _TitleTextRect = new Rect(0f, 0f, 32f, 32f);
    [SerializeField]
    private Vector2 _TitleTextShadowOffset = new Vector2(3f, 3f);

    private string _TitleText;
    private string _TitleTextShadow;
    /// <summary>
    /// Setting the title removes line breaks, then stores a copy passed through
    /// GetWithoutColorTags, which DoGUI draws as the shadow text.
    /// </summary>
    public string TitleText {
        get { return _TitleText; }
        set
        {
            _TitleText = value.Replace("\n", string.Empty);
            _TitleTextShadow = UIUtils.GetWithoutColorTags(_TitleText);
        }
    }

    [SerializeField]
    private Rect _BonusPictureRect = new Rect(0f, 0f, 32f, 32f);
    /// <summary>
    /// Null until a bonus is set; DoGUI skips the picture while it is null.
    /// </summary>
    private Texture _BonusTexture;
    [SerializeField]
    private Texture _NewPictureTexture;
    [SerializeField]
    private Rect _NewPictureRect = new Rect(0f, 0f, 32f, 32f);
    /// <summary>
    /// True for item unlocks and false for coin awards.
    /// </summary>
    private bool _ShouldShowNewIcon;

    [SerializeField]
    private GameObject _CoinPrefab;
    [SerializeField]
    private Vector3 _CoinPosition = new Vector3(0f, 0f, 0f);
    [SerializeField]
    private Vector3 _CoinRotation = new Vector3(0f, 180f, 0f);
    [SerializeField]
    private Vector3 _CoinScale = new Vector3(1f, 1f, 1f);

    [SerializeField]
    private Rect _DescriptionBackgroundRect = new Rect(0f, 0f, 32f, 32f);
    [SerializeField]
    private GUIStyle _DescriptionBackgroundStyle;
    [SerializeField]
    private Rect _DescriptionTextRect = new Rect(0f, 0f, 32f, 32f);
    [SerializeField]
    private GUIStyle _DescriptionTextStyle;
    [SerializeField]
    private Vector2 _DescriptionTextShadowOffset = new Vector2(2f, 2f);
    public string _DescriptionText { get; set; }

    [SerializeField]
    private Texture2D _ContinueArrowTexture;
    [SerializeField]
    private Rect _ContinueArrowRect = new Rect(0f, 0f, 32f, 32f);

    /// <summary>
    /// Created on first use and reused by later bonuses.
    /// </summary>
    private OffscreenItemRendering _OffscreenItemRendering;

    /// <summary>
    /// Every rect is shifted by the same slide offset, so the whole card moves as a unit.
    /// </summary>
    public void DoGUI(Vector2 inSlideOffset)
    {
        SharedUI.Instance.DrawVellum(UIUtils.GetOffsetRect(_BonusBackgroundRect, inSlideOffset));
        
        UIUtils.LabelWithDropShadow(UIUtils.GetOffsetRect(_TitleTextRect, inSlideOffset), TitleText, _TitleTextShadow, _TitleTextStyle, _TitleTextShadowOffset);

        GUI.Label(UIUtils.GetOffsetRect(_DescriptionBackgroundRect, inSlideOffset), string.Empty, _DescriptionBackgroundStyle);
        UIUtils.LabelWithDropShadow(UIUtils.GetOffsetRect(_DescriptionTextRect, inSlideOffset), _DescriptionText, _DescriptionTextStyle, _DescriptionTextShadowOffset);

        if (_BonusTexture != null)
        {
            GUI.DrawTexture(UIUtils.GetOffsetRect(_BonusPictureRect, inSlideOffset), _BonusTexture);
        }

        SharedUI.Instance.Figure8Dance.DrawTexture(UIUtils.GetOffsetRect(_ContinueArrowRect, inSlideOffset), _ContinueArrowTexture);

        if (_ShouldShowNewIcon)
        {
            GUI.DrawTexture(UIUtils.GetOffsetRect(_NewPictureRect, inSlideOffset), _NewPictureTexture);
        }
    }
    
    /// <summary>
    /// Spawns the coin prefab in the offscreen renderer using the serialized rotation, position and
    /// scale. The coin amount fills {0} in the title.
    /// </summary>
    public void SetCoinBonus(int inCoinBonus)
    {
        EnsureOffscreenItemRendering();

        GameObject coin = _OffscreenItemRendering.SpawnObject(_CoinPrefab);
        coin.transform.localRotation = Quaternion.Euler(_CoinRotation);
        coin.transform.localPosition = _CoinPosition;
        coin.transform.localScale = _CoinScale;

        _DescriptionText = LM.Localize("Money Money Money");
        TitleText = string.Format("<color=white>" + LM.Localize("Awarded") + ":</color> <color=#ffd43aff>{0} coins!</color>", inCoinBonus);
        _ShouldShowNewIcon = false;
    }

    /// <summary>
    /// Each call makes sure the render texture exists, applies the New glow type and refreshes
    /// _BonusTexture from the renderer, so the picture tracks the renderer's current texture.
    /// </summary>
    private void EnsureOffscreenItemRendering()
    {
        if (_OffscreenItemRendering == null)
        {
            _OffscreenItemRendering = SharedUI.Instance.CreateOffscreenItemRenderer("OffscreenItem0");
        }
        _OffscreenItemRendering.CreateRenderTextureIfNecessary();
        _OffscreenItemRendering.SetItemGlowType(OffscreenItemRendering.GlowType.New);
        _BonusTexture = _OffscreenItemRendering.RenderTexture;
    }

    public void SetItemBonus(ItemData inItem)
    {
        EnsureOffscreenItemRendering();
        // Shows the item in the offscreen renderer, which feeds the picture that DoGUI draws.
        _OffscreenItemRendering.SetItem(inItem, false);

        _DescriptionText = LM.Localize(inItem.Description);
        TitleText = string.Format("<color=white>" + LM.Localize("Unlocked") + ":</color> <color=#ffd43aff>{0}</color>", LM.Localize(inItem.Name));
        _ShouldShowNewIcon = true;
    }

    /// <summary>
    /// Destroys the offscreen renderer's GameObject when one has been created; nothing happens
    /// otherwise.
    /// </summary>
    public void Clear()
    {
        if (_OffscreenItemRendering != null)
        {
            Object.Destroy(_OffscreenItemRendering.gameObject);
        }
    }
}
