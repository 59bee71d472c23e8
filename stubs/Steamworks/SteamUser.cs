// Stand-in for Steamworks.NET's SteamUser, written from its callers: Steam is not running here.
namespace Steamworks
{
	/// <summary>
	/// The logged-in user. Nobody is logged in, so the id is Nil.
	/// </summary>
	public static class SteamUser
	{
		public static CSteamID GetSteamID()
		{
			return CSteamID.Nil;
		}
	}
}
