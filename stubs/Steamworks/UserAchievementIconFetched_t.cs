// Stand-in for Steamworks.NET's UserAchievementIconFetched_t, written from its callers: Steam is not running here.
namespace Steamworks
{
	/// <summary>
	/// The answer Steam would send to a call; nothing sends it here.
	/// </summary>
	public struct UserAchievementIconFetched_t
	{
		public const int k_iCallback = 1109;

		public ulong m_nGameID;

		public string m_rgchAchievementName;

		public bool m_bAchieved;

		public int m_nIconHandle;
	}
}
