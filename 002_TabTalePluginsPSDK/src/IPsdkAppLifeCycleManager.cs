namespace TabTale.Plugins.PSDK
{
	public interface IPsdkAppLifeCycleManager : IPsdkService
	{
		void SetConfigParams(int sessionTimeSeconds, int newSessionTimeSeconds);
	}
}
