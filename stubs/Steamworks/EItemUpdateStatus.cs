// Stand-in for Steamworks.NET's EItemUpdateStatus, written from its callers: Steam is not running here.
namespace Steamworks
{
	public enum EItemUpdateStatus
	{
		k_EItemUpdateStatusInvalid = 0,
		k_EItemUpdateStatusPreparingConfig = 1,
		k_EItemUpdateStatusPreparingContent = 2,
		k_EItemUpdateStatusUploadingContent = 3,
		k_EItemUpdateStatusUploadingPreviewFile = 4,
		k_EItemUpdateStatusCommittingChanges = 5
	}
}
