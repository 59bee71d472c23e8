// Stand-in for Steamworks.NET's SteamUGCDetails_t, written from its callers: Steam is not running here.
namespace Steamworks
{
	/// <summary>
	/// What the workshop says about one item; no item is ever described here.
	/// </summary>
	public struct SteamUGCDetails_t
	{
		public PublishedFileId_t m_nPublishedFileId;

		public EResult m_eResult;

		public EWorkshopFileType m_eFileType;

		public AppId_t m_nCreatorAppID;

		public AppId_t m_nConsumerAppID;

		public string m_rgchTitle;

		public string m_rgchDescription;

		public ulong m_ulSteamIDOwner;

		public uint m_rtimeCreated;

		public uint m_rtimeUpdated;

		public ERemoteStoragePublishedFileVisibility m_eVisibility;

		public string m_rgchTags;

		public UGCHandle_t m_hFile;

		public UGCHandle_t m_hPreviewFile;

		public string m_pchFileName;

		public int m_nFileSize;

		public int m_nPreviewFileSize;
	}
}
