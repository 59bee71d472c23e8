// Stand-in for Steamworks.NET's EUGCMatchingUGCType, written from its callers: Steam is not running here.
namespace Steamworks
{
	public enum EUGCMatchingUGCType
	{
		k_EUGCMatchingUGCType_Items = 0
	}
}
