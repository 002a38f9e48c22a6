namespace TabTale.Plugins.PSDK
{
	public interface IPsdkSplash : IPsdkService
	{
	}
}
