// Stand-in for the NGUI plug-in's TweenRotation: tweens transform.localRotation between Euler angles.
using UnityEngine;

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Quaternion value
    {
        get { return transform.localRotation; }
        set { transform.localRotation = value; }
    }

    protected override void OnUpdate(float inFactor)
    {
        value = Quaternion.Euler(from + (to - from) * inFactor);
    }
}
