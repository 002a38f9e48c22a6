using UnityEngine;

/// <summary>
/// Covers the screen while the game waits on a video or a purchase, so no button takes a press.
/// </summary>
public class ClickBlocker : MonoBehaviour
{
	public enum Reason
	{
		Video
	}

	public Reason BlockReason
	{
		get; set;
	}

	public void Hide()
	{
		Destroy(gameObject);
	}
}
