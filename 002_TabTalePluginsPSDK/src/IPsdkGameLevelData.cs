namespace TabTale.Plugins.PSDK
{
	public interface IPsdkGameLevelData : IPsdkService
	{
	}
}
