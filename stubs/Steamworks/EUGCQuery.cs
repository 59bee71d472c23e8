// Stand-in for Steamworks.NET's EUGCQuery, written from its callers: Steam is not running here.
namespace Steamworks
{
	public enum EUGCQuery
	{
		k_EUGCQuery_RankedByVote = 0,
		k_EUGCQuery_RankedByPublicationDate = 1,
		k_EUGCQuery_AcceptedForGameRankedByAcceptanceDate = 2,
		k_EUGCQuery_RankedByTrend = 3
	}
}
