// Stand-in for Steamworks.NET's SteamAPI, written from its callers: Steam is not running here.
namespace Steamworks
{
	/// <summary>
	/// Starting and stopping Steam. No Steam client runs here, so starting it fails.
	/// </summary>
	public static class SteamAPI
	{
		public static bool RestartAppIfNecessary(AppId_t unOwnAppID)
		{
			return false;
		}

		public static bool Init()
		{
			return false;
		}

		public static void Shutdown()
		{
		}

		public static void RunCallbacks()
		{
		}
	}
}
