// Stand-in for the NGUI plug-in's TweenAlpha: tweens the alpha of the widget on its object.
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    private float _Alpha = 1f;

    // The widget's alpha, or the tween's own when its object has no widget.
    public float value
    {
        get
        {
            UIWidget widget = GetComponent<UIWidget>();
            return widget != null ? widget.alpha : _Alpha;
        }
        set
        {
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.alpha = value;
            }
            _Alpha = value;
        }
    }

    protected override void OnUpdate(float inFactor)
    {
        value = from + (to - from) * inFactor;
    }
}
