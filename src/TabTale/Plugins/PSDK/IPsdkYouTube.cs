// Stand-in for the PSDK plug-in's IPsdkYouTube interface: the members these files call.
namespace TabTale.Plugins.PSDK
{
	public interface IPsdkYouTube : IPsdkService
	{
	}
}
