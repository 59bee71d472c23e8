/*
 * Reads the Steam Cloud quota and file list into public fields that callers use to show usage,
 * check a name and delete files. The constructor calls Refresh, which fills TotalBytes,
 * AvailableBytes and CloudFiles from SteamRemoteStorage. IsFilenameInUse reads only that cached
 * snapshot, and DeleteFile refreshes after each delete so the snapshot matches the cloud again.
 */
using SeltaVel.Core.Types;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using Steamworks;

namespace SeltaVel.Ftd.Steam;

public class SteamCloudFileInfo
{
	public static ILocFile _locFile;

	public ulong AvailableBytes;

	public ulong TotalBytes;

	/// <summary>
	/// Starts empty so lookups work before any refresh; Refresh replaces the array rather than
	/// resizing it.
	/// </summary>
	public NameAndSize[] CloudFiles = new NameAndSize[0];

	static SteamCloudFileInfo()
	{
		_locFile = Loc.GetFile("SteamClient_SteamCloudFileInfo");
	}

	public SteamCloudFileInfo()
	{
		Refresh();
	}

	public int GetFileCount()
	{
		return SteamRemoteStorage.GetFileCount();
	}

	public NameAndSize GetFilenameAndSize(int index)
	{
		string fileNameAndSize = SteamRemoteStorage.GetFileNameAndSize(index, out var pnFileSizeInBytes);
		NameAndSize nameAndSize = new NameAndSize();
		nameAndSize.Name = fileNameAndSize;
		nameAndSize.Size = pnFileSizeInBytes;
		return nameAndSize;
	}

	public void Refresh()
	{
		SteamRemoteStorage.GetQuota(out TotalBytes, out AvailableBytes);
		int fileCount = GetFileCount();
		// Valid indices run from 0 to count minus 1, the range GetFileNameAndSize accepts; a count
		// of 0 leaves an empty array.
		CloudFiles = new NameAndSize[fileCount];
		for (int i = 0; i < fileCount; i++)
		{
			CloudFiles[i] = GetFilenameAndSize(i);
		}
	}

	public bool IsFilenameInUse(string name)
	{
		// Case-sensitive ordinal match against the cached list, so files added since the last
		// Refresh are not seen.
		int count = CloudFiles.Length;
		int i = 0;
		while (i < count)
		{
			if (CloudFiles[i].Name == name)
			{
				return true;
			}
			i++;
		}
		return false;
	}

	public void DeleteFile(NameAndSize selectedFile)
	{
		if (selectedFile != null)
		{
			SteamRemoteStorage.FileDelete(selectedFile.Name);
			Refresh();
		}
	}

	public string DescribeStorage()
	{
		// Integer division by 1,000,000 gives decimal megabytes rounded down, so 2,500,000 bytes
		// shows as 2.
		return _locFile.Format("Return_AllowanceMb", "Allowance {0} mb. Freespace {1} mb", TotalBytes / 1000000uL, AvailableBytes / 1000000uL);
	}
}
