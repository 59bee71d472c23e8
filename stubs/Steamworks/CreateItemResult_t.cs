// Stand-in for Steamworks.NET's CreateItemResult_t, written from its callers: Steam is not running here.
namespace Steamworks
{
	/// <summary>
	/// The answer Steam would send to a call; nothing sends it here.
	/// </summary>
	public struct CreateItemResult_t
	{
		public const int k_iCallback = 3403;

		public EResult m_eResult;

		public PublishedFileId_t m_nPublishedFileId;

		public bool m_bUserNeedsToAcceptWorkshopLegalAgreement;
	}
}
