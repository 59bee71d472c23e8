// Stand-in for Steamworks.NET's SteamUtils, written from its callers: Steam is not running here.
namespace Steamworks
{
	/// <summary>
	/// Steam's helpers. No app is running under Steam and no image is held, and the overlay is off.
	/// </summary>
	public static class SteamUtils
	{
		public static AppId_t GetAppID()
		{
			return AppId_t.Invalid;
		}

		public static bool IsOverlayEnabled()
		{
			return false;
		}

		public static bool GetImageSize(int iImage, out uint pnWidth, out uint pnHeight)
		{
			pnWidth = 0u;
			pnHeight = 0u;
			return false;
		}

		public static bool GetImageRGBA(int iImage, byte[] pubDest, int nDestBufferSize)
		{
			return false;
		}
	}
}
