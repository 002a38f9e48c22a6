// Stand-in for the PSDK plug-in's IPsdkAppLifeCycleManager interface: the members these files call.
namespace TabTale.Plugins.PSDK
{
	public interface IPsdkAppLifeCycleManager : IPsdkService
	{
		void SetConfigParams(int sessionTimeSeconds, int newSessionTimeSeconds);
	}
}
