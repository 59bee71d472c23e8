// Stand-in for Steamworks.NET's EWorkshopFileType, written from its callers: Steam is not running here.
namespace Steamworks
{
	public enum EWorkshopFileType
	{
		k_EWorkshopFileTypeFirst = 0,
		k_EWorkshopFileTypeCommunity = 0
	}
}
