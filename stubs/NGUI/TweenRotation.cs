// Stand-in for the NGUI plug-in's TweenRotation: tweens transform.localRotation between Euler angles.
using UnityEngine;

public class TweenRotation : TweenVector3
{
    protected override void Apply(Vector3 inValue)
    {
        transform.localRotation = Quaternion.Euler(inValue);
    }
}
