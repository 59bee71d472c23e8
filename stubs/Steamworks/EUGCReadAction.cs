// Stand-in for Steamworks.NET's EUGCReadAction, written from its callers: Steam is not running here.
namespace Steamworks
{
	public enum EUGCReadAction
	{
		k_EUGCRead_ContinueReadingUntilFinished = 0,
		k_EUGCRead_ContinueReading = 1,
		k_EUGCRead_Close = 2
	}
}
