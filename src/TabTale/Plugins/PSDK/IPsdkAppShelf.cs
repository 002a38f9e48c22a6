// Stand-in for the PSDK plug-in's IPsdkAppShelf interface: the members these files call.
namespace TabTale.Plugins.PSDK
{
	public interface IPsdkAppShelf : IPsdkService
	{
	}
}
