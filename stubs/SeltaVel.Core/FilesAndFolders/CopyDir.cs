// Replacement for the framework's CopyDir, written from its callers.
using System.IO;

namespace SeltaVel.Core.FilesAndFolders
{
	/// <summary>
	/// Copies a folder with everything below it.
	/// </summary>
	public static class CopyDir
	{
		/// <summary>
		/// Copies every file and sub-folder of the source folder into the target folder, which is
		/// made if needed; files already there are overwritten.
		/// </summary>
		public static void Copy(string sourceDirectory, string targetDirectory)
		{
			Directory.CreateDirectory(targetDirectory);
			foreach (string file in Directory.GetFiles(sourceDirectory))
			{
				File.Copy(file, Path.Combine(targetDirectory, Path.GetFileName(file)), true);
			}
			foreach (string directory in Directory.GetDirectories(sourceDirectory))
			{
				Copy(directory, Path.Combine(targetDirectory, Path.GetFileName(directory)));
			}
		}
	}
}
