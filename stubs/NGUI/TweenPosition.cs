// Stand-in for the NGUI plug-in's TweenPosition: tweens transform.localPosition.
using UnityEngine;

public class TweenPosition : TweenVector3
{
    public Vector3 value
    {
        get { return transform.localPosition; }
    }

    protected override void Apply(Vector3 inValue)
    {
        transform.localPosition = inValue;
    }
}
