// Stand-in for the PSDK plug-in's IPsdkBanners interface: the members these files call.
namespace TabTale.Plugins.PSDK
{
	public interface IPsdkBanners : IPsdkService
	{
		bool Show();
		bool Hide();
		bool IsActive();
	}
}
