namespace TabTale.Plugins.PSDK
{
	public interface IPsdkService
	{
	}
}
