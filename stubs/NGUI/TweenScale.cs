// Stand-in for the NGUI plug-in's TweenScale: tweens transform.localScale.
using UnityEngine;

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override void OnUpdate(float inFactor)
    {
        value = from + (to - from) * inFactor;
    }
}
