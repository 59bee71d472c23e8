// Replacement for the framework's CaseSense, written from its callers.
using System;
using System.IO;
using SeltaVel.Core.Logger;

namespace SeltaVel.Core.FilesAndFolders
{
	/// <summary>
	/// Checks that a file name typed by a modder matches the case of the file on disk, since files
	/// are found by exact path on systems whose file names are case sensitive.
	/// </summary>
	public static class CaseSense
	{
		/// <summary>
		/// False, with a warning logged, when the folder holds the named file only under a name of
		/// different case; true otherwise (the exact file exists, or no such file at all).
		/// </summary>
		public static bool Check(string folderWithSlash, string fileNameAndExtension)
		{
			if (string.IsNullOrEmpty(fileNameAndExtension))
			{
				return true;
			}
			string path = (folderWithSlash ?? "") + fileNameAndExtension;
			string folder = Path.GetDirectoryName(Path.GetFullPath(path));
			string name = Path.GetFileName(path);
			if (!Directory.Exists(folder))
			{
				return true;
			}
			foreach (string file in Directory.GetFiles(folder))
			{
				string onDisk = Path.GetFileName(file);
				if (string.Equals(onDisk, name, StringComparison.Ordinal))
				{
					return true;
				}
				if (string.Equals(onDisk, name, StringComparison.OrdinalIgnoreCase))
				{
					AdvLogger.LogWarning("The file " + name + " is named " + onDisk + " on disk: the case must match exactly");
					return false;
				}
			}
			return true;
		}
	}
}
