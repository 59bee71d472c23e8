// Stand-in for Steamworks.NET's SteamClient, written from its callers: Steam is not running here.
namespace Steamworks
{
	/// <summary>
	/// The Steam client's settings. Steam sends no warnings here, so the hook is never called.
	/// </summary>
	public static class SteamClient
	{
		public static void SetWarningMessageHook(SteamAPIWarningMessageHook_t pFunction)
		{
		}
	}
}
