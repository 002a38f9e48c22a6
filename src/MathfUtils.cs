using UnityEngine;

public static class MathfUtils
{
    /// <summary>
    /// Like Lerp, but t outside 0..1 runs past the ends.
    /// </summary>
    public static float LerpUnclamped(float inFrom, float inTo, float inT)
    {
        return inFrom + (inTo - inFrom) * inT;
    }

    public static Vector3 LerpUnclamped(Vector3 inFrom, Vector3 inTo, float inT)
    {
        return new Vector3(LerpUnclamped(inFrom.x, inTo.x, inT), LerpUnclamped(inFrom.y, inTo.y, inT), LerpUnclamped(inFrom.z, inTo.z, inT));
    }
}
