// Stand-in for Steamworks.NET's EUserUGCListSortOrder, written from its callers: Steam is not running here.
namespace Steamworks
{
	public enum EUserUGCListSortOrder
	{
		k_EUserUGCListSortOrder_CreationOrderDesc = 0,
		k_EUserUGCListSortOrder_CreationOrderAsc = 1,
		k_EUserUGCListSortOrder_TitleAsc = 2,
		k_EUserUGCListSortOrder_LastUpdatedDesc = 3,
		k_EUserUGCListSortOrder_SubscriptionDateDesc = 4
	}
}
