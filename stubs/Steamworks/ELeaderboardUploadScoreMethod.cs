// Stand-in for Steamworks.NET's ELeaderboardUploadScoreMethod, written from its callers: Steam is not running here.
namespace Steamworks
{
	public enum ELeaderboardUploadScoreMethod
	{
		k_ELeaderboardUploadScoreMethodNone = 0,
		k_ELeaderboardUploadScoreMethodKeepBest = 1,
		k_ELeaderboardUploadScoreMethodForceUpdate = 2
	}
}
