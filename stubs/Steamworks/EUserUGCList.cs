// Stand-in for Steamworks.NET's EUserUGCList, written from its callers: Steam is not running here.
namespace Steamworks
{
	public enum EUserUGCList
	{
		k_EUserUGCList_Published = 0,
		k_EUserUGCList_VotedOn = 1,
		k_EUserUGCList_VotedUp = 2,
		k_EUserUGCList_VotedDown = 3,
		k_EUserUGCList_WillVoteLater = 4,
		k_EUserUGCList_Favorited = 5,
		k_EUserUGCList_Subscribed = 6,
		k_EUserUGCList_UsedOrPlayed = 7,
		k_EUserUGCList_Followed = 8
	}
}
