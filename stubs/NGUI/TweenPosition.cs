// Stand-in for the NGUI plug-in's TweenPosition: tweens transform.localPosition.
using UnityEngine;

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    protected override void OnUpdate(float inFactor)
    {
        value = from + (to - from) * inFactor;
    }
}
