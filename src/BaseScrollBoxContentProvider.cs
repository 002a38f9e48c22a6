/// <summary>
/// The rows a ScrollBox shows: how many, how tall each is, how each is drawn at its vertical
/// offset, and what a click on one does.
/// </summary>
[System.Serializable]
public abstract class BaseScrollBoxContentProvider
{
	public abstract int GetItemCount();

	public abstract float GetItemHeight(int inItemIndex);

	public virtual float GetHeightOfAllItems()
	{
		float height = 0.0f;
		for (int i = 0, count = GetItemCount(); i < count; ++i)
		{
			height += GetItemHeight(i);
		}
		return height;
	}

	public abstract void DrawElement(float inVerticalOffset, int inItemIndex);

	public virtual void HandleClickOnItem(int inItemIndex)
	{
	}
}
