// Stand-in for Steamworks.NET's SubmitItemUpdateResult_t, written from its callers: Steam is not running here.
namespace Steamworks
{
	/// <summary>
	/// The answer Steam would send to a call; nothing sends it here.
	/// </summary>
	public struct SubmitItemUpdateResult_t
	{
		public const int k_iCallback = 3404;

		public EResult m_eResult;

		public bool m_bUserNeedsToAcceptWorkshopLegalAgreement;

		public PublishedFileId_t m_nPublishedFileId;
	}
}
