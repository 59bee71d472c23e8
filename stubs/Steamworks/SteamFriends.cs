// Stand-in for Steamworks.NET's SteamFriends, written from its callers: Steam is not running here.
namespace Steamworks
{
	/// <summary>
	/// Names of players and the overlay. Nobody is logged in: names are empty and the overlay is off.
	/// </summary>
	public static class SteamFriends
	{
		public static string GetPersonaName()
		{
			return "";
		}

		public static string GetFriendPersonaName(CSteamID steamIDFriend)
		{
			return "";
		}

		public static bool RequestUserInformation(CSteamID steamIDUser, bool bRequireNameOnly)
		{
			return false;
		}

		public static void ActivateGameOverlayToWebPage(string pchURL)
		{
		}
	}
}
