// Stand-in for Steamworks.NET's UserStatsReceived_t, written from its callers: Steam is not running here.
namespace Steamworks
{
	/// <summary>
	/// The answer Steam would send to a call; nothing sends it here.
	/// </summary>
	public struct UserStatsReceived_t
	{
		public const int k_iCallback = 1101;

		public ulong m_nGameID;

		public EResult m_eResult;

		public CSteamID m_steamIDUser;
	}
}
