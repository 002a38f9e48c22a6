// Stand-in for the PSDK plug-in's IPsdkSplash interface: the members these files call.
namespace TabTale.Plugins.PSDK
{
	public interface IPsdkSplash : IPsdkService
	{
	}
}
