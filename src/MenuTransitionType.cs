/// <summary>
/// How a menu change moves the screen. The menu coming in starts one screen away, opposite the
/// direction of motion, and slides to rest.
/// </summary>
public enum MenuTransitionType
{
	None,
	ScrollInFromRight,
	ScrollInFromLeft,
	ScrollOffToRight,
	ScrollOffToTop
}
