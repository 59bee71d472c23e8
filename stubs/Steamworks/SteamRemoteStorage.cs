// Stand-in for Steamworks.NET's SteamRemoteStorage, written from its callers: Steam is not running here.
using System.Collections.Generic;

namespace Steamworks
{
	/// <summary>
	/// Steam Cloud and the old workshop calls. The cloud holds no files and has no room; downloads,
	/// shares, publishes and updates are not sent and give invalid handles or fail.
	/// </summary>
	public static class SteamRemoteStorage
	{
		public static SteamAPICall_t UGCDownload(UGCHandle_t hContent, uint unPriority)
		{
			return SteamAPICall_t.Invalid;
		}

		public static bool GetUGCDownloadProgress(UGCHandle_t hContent, out int pnBytesDownloaded, out int pnBytesExpected)
		{
			pnBytesDownloaded = 0;
			pnBytesExpected = 0;
			return false;
		}

		/// <summary>
		/// Nothing is copied into pvData, and cubDataToRead, cOffset and eAction are ignored;
		/// Steamworks copies up to cubDataToRead bytes of the downloaded content into pvData and
		/// returns how many it copied.
		/// </summary>
		public static int UGCRead(UGCHandle_t hContent, byte[] pvData, int cubDataToRead, uint cOffset, EUGCReadAction eAction)
		{
			return 0;
		}

		public static SteamAPICall_t FileShare(string pchFile)
		{
			return SteamAPICall_t.Invalid;
		}

		public static bool FileWrite(string pchFile, byte[] pvData, int cubData)
		{
			return false;
		}

		public static bool FileDelete(string pchFile)
		{
			return false;
		}

		public static int GetFileCount()
		{
			return 0;
		}

		/// <summary>
		/// Every index gives an empty name and a size of 0; Steamworks gives the name and size of
		/// the cloud file at iFile.
		/// </summary>
		public static string GetFileNameAndSize(int iFile, out int pnFileSizeInBytes)
		{
			pnFileSizeInBytes = 0;
			return "";
		}

		public static bool GetQuota(out ulong pnTotalBytes, out ulong puAvailableBytes)
		{
			pnTotalBytes = 0UL;
			puAvailableBytes = 0UL;
			return false;
		}

		public static PublishedFileUpdateHandle_t CreatePublishedFileUpdateRequest(PublishedFileId_t unPublishedFileId)
		{
			return PublishedFileUpdateHandle_t.Invalid;
		}

		public static SteamAPICall_t CommitPublishedFileUpdate(PublishedFileUpdateHandle_t updateHandle)
		{
			return SteamAPICall_t.Invalid;
		}

		public static bool UpdatePublishedFileTitle(PublishedFileUpdateHandle_t updateHandle, string pchTitle)
		{
			return false;
		}

		public static bool UpdatePublishedFileDescription(PublishedFileUpdateHandle_t updateHandle, string pchDescription)
		{
			return false;
		}

		public static bool UpdatePublishedFileTags(PublishedFileUpdateHandle_t updateHandle, IList<string> pTags)
		{
			return false;
		}

		public static bool UpdatePublishedFileSetChangeDescription(PublishedFileUpdateHandle_t updateHandle, string pchChangeDescription)
		{
			return false;
		}

		public static bool UpdatePublishedFileFile(PublishedFileUpdateHandle_t updateHandle, string pchFile)
		{
			return false;
		}

		public static bool UpdatePublishedFilePreviewFile(PublishedFileUpdateHandle_t updateHandle, string pchPreviewFile)
		{
			return false;
		}

		public static SteamAPICall_t PublishWorkshopFile(string pchFile, string pchPreviewFile, AppId_t nConsumerAppId, string pchTitle, string pchDescription, ERemoteStoragePublishedFileVisibility eVisibility, IList<string> pTags, EWorkshopFileType eWorkshopFileType)
		{
			return SteamAPICall_t.Invalid;
		}

		public static SteamAPICall_t SubscribePublishedFile(PublishedFileId_t unPublishedFileId)
		{
			return SteamAPICall_t.Invalid;
		}

		public static SteamAPICall_t UnsubscribePublishedFile(PublishedFileId_t unPublishedFileId)
		{
			return SteamAPICall_t.Invalid;
		}

		public static SteamAPICall_t DeletePublishedFile(PublishedFileId_t unPublishedFileId)
		{
			return SteamAPICall_t.Invalid;
		}
	}
}
