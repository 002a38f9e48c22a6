// Stand-in for the PSDK plug-in's IPsdkGameLevelData interface: the members these files call.
namespace TabTale.Plugins.PSDK
{
	public interface IPsdkGameLevelData : IPsdkService
	{
	}
}
