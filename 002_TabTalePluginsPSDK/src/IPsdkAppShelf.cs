namespace TabTale.Plugins.PSDK
{
	public interface IPsdkAppShelf : IPsdkService
	{
	}
}
