// Stand-in for Steamworks.NET's ELeaderboardDataRequest, written from its callers: Steam is not running here.
namespace Steamworks
{
	public enum ELeaderboardDataRequest
	{
		k_ELeaderboardDataRequestGlobal = 0,
		k_ELeaderboardDataRequestGlobalAroundUser = 1,
		k_ELeaderboardDataRequestFriends = 2,
		k_ELeaderboardDataRequestUsers = 3
	}
}
