namespace TabTale.Plugins.PSDK
{
	public interface IPsdkYouTube : IPsdkService
	{
	}
}
