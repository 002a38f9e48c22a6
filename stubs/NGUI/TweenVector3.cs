// Stand-in for the part the NGUI plug-in's position, rotation and scale tweens share: a Vector3 eased from 'from' to 'to'.
using UnityEngine;

public abstract class TweenVector3 : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float inFactor)
    {
        Apply(from + (to - from) * inFactor);
    }

    protected abstract void Apply(Vector3 inValue);
}
