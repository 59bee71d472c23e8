// Stand-in for Steamworks.NET's ERemoteStoragePublishedFileVisibility, written from its callers: Steam is not running here.
namespace Steamworks
{
	public enum ERemoteStoragePublishedFileVisibility
	{
		k_ERemoteStoragePublishedFileVisibilityPublic = 0,
		k_ERemoteStoragePublishedFileVisibilityFriendsOnly = 1,
		k_ERemoteStoragePublishedFileVisibilityPrivate = 2
	}
}
