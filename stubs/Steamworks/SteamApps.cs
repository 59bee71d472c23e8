// Stand-in for Steamworks.NET's SteamApps, written from its callers: Steam is not running here.
namespace Steamworks
{
	/// <summary>
	/// Ownership of the game and its DLC. Nobody is logged in, so nothing is owned or installed.
	/// </summary>
	public static class SteamApps
	{
		public static bool BIsSubscribed()
		{
			return false;
		}

		public static bool BIsSubscribedApp(AppId_t appID)
		{
			return false;
		}

		public static bool BIsAppInstalled(AppId_t appID)
		{
			return false;
		}

		public static bool GetCurrentBetaName(out string pchName, int cchNameBufferSize)
		{
			pchName = "";
			return false;
		}
	}
}
