// Stand-in for the NGUI plug-in's TweenScale: tweens transform.localScale.
using UnityEngine;

public class TweenScale : TweenVector3
{
    public TweenScale()
    {
        from = Vector3.one;
        to = Vector3.one;
    }

    protected override void Apply(Vector3 inValue)
    {
        transform.localScale = inValue;
    }
}
