// Stand-in for the NGUI plug-in's UISprite: a named sprite from an atlas, optionally partly filled.
public class UISprite : UIWidget
{
    private float _FillAmount = 1f;

    public string spriteName { get; set; }

    public float fillAmount
    {
        get { return _FillAmount; }
        set { _FillAmount = System.Math.Clamp(value, 0f, 1f); }
    }
}
