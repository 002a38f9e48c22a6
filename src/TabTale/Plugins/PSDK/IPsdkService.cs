// Stand-in for the PSDK plug-in's IPsdkService interface: the members these files call.
namespace TabTale.Plugins.PSDK
{
	public interface IPsdkService
	{
	}
}
