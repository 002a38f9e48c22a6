namespace TabTale.Plugins.PSDK
{
	public interface IPsdkBanners : IPsdkService
	{
		bool Show();
		bool Hide();
		bool IsActive();
	}
}
