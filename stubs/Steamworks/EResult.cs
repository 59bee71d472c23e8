// Stand-in for Steamworks.NET's EResult, written from its callers: Steam is not running here.
namespace Steamworks
{
	public enum EResult
	{
		k_EResultNone = 0,
		k_EResultOK = 1,
		k_EResultFail = 2,
		k_EResultNoConnection = 3,
		k_EResultFileNotFound = 9,
		k_EResultInsufficientPrivilege = 15,
		k_EResultTimeout = 16,
		k_EResultNotLoggedOn = 21
	}
}
