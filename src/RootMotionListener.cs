using UnityEngine;

/// <summary>
/// Base hook for root motion. Does nothing unless a subclass overrides it.
/// </summary>
public class RootMotionListener : MonoBehaviour {
    /// <summary>
    /// Given a root motion, do something with it.
    /// </summary>
    public virtual void HandleRootMotion(Vector3 inRootMotion) {
    }
}
