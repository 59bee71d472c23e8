// Replacement for the framework's PathCaseSensitivity (checks that a path exists written in exactly the letter case of the disk, as on platforms whose file names are case-sensitive), written from its callers.
using System;
using System.IO;
using System.Linq;

namespace SeltaVel.Core.Platforms
{
	public static class PathCaseSensitivity
	{
		/// <summary>True when the file or folder exists and every part of the path is written as it is on disk.</summary>
		public static bool HasExactPathName(string path, out CaseCheckReturn result)
		{
			if (string.IsNullOrEmpty(path) || (!File.Exists(path) && !Directory.Exists(path)))
			{
				result = CaseCheckReturn.Missing;
				return false;
			}
			string full = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
			string parent = Path.GetDirectoryName(full);
			while (parent != null)
			{
				string name = Path.GetFileName(full);
				bool exact = Directory.EnumerateFileSystemEntries(parent).Select(Path.GetFileName).Any(entry => string.Equals(entry, name, StringComparison.Ordinal));
				if (!exact)
				{
					result = CaseCheckReturn.CaseDiffers;
					return false;
				}
				full = parent;
				parent = Path.GetDirectoryName(full);
			}
			result = CaseCheckReturn.Exact;
			return true;
		}
	}
}
