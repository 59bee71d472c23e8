// Stand-in for Steamworks.NET's RemoteStorageDownloadUGCResult_t, written from its callers: Steam is not running here.
namespace Steamworks
{
	/// <summary>
	/// The answer Steam would send to a call; nothing sends it here.
	/// </summary>
	public struct RemoteStorageDownloadUGCResult_t
	{
		public const int k_iCallback = 1317;

		public EResult m_eResult;

		public UGCHandle_t m_hFile;

		public AppId_t m_nAppID;

		public int m_nSizeInBytes;

		public string m_pchFileName;

		public ulong m_ulSteamIDOwner;
	}
}
