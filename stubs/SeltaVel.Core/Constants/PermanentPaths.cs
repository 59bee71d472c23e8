// Replacement for the framework's PermanentPaths (the game's folders outside any player profile), written from its callers.
using System.IO;

namespace SeltaVel.Core.Constants
{
	public class PermanentPaths : ImportantPaths
	{
		readonly string _root;
		readonly string _streaming;

		public PermanentPaths(string rootFolder, string streamingFolder)
		{
			_root = string.IsNullOrEmpty(rootFolder) ? Path.Combine(Path.GetTempPath(), "game") : rootFolder;
			_streaming = string.IsNullOrEmpty(streamingFolder) ? Path.Combine(_root, "StreamingAssets") : streamingFolder;
		}

		static DirectoryInfo Dir(params string[] parts)
		{
			// A trailing separator, so that a file name can be appended to the folder's text.
			return new DirectoryInfo(Path.Combine(parts) + Path.DirectorySeparatorChar);
		}

		public DirectoryInfo RootDir() => Dir(_root);
		public DirectoryInfo AllProfilesDir() => Dir(_root, "Player Profiles");
		public DirectoryInfo CopiedLogsDir() => Dir(_root, "Logs");
		public DirectoryInfo RootModDir() => Dir(_root, "Mods");
		public DirectoryInfo CustomBattleDir() => Dir(_root, "Custom Battles");
		public DirectoryInfo PlayerImageryDir() => Dir(_root, "Imagery");
		public DirectoryInfo PlayerSoundDir() => Dir(_root, "Sounds");
		public DirectoryInfo WorkshopTempDir() => Dir(_root, "Workshop Temp");
		public DirectoryInfo StreamingDir() => Dir(_streaming);
		public DirectoryInfo StreamingAssetBundlesDir() => Dir(_streaming, "AssetBundles");
		public DirectoryInfo StreamingWorldsDir() => Dir(_streaming, "Worlds");
		public DirectoryInfo StreamingImageryDir() => Dir(_streaming, "Imagery");
		public DirectoryInfo StreamingLocalisations() => Dir(_streaming, "Localisations");
		public DirectoryInfo StreamingSoundDir() => Dir(_streaming, "Sounds");

		/// <summary>Empties the workshop temporary folder and returns it.</summary>
		public DirectoryInfo FreshenWorkshopTempDir()
		{
			return Freshen(WorkshopTempDir());
		}

		internal static DirectoryInfo Freshen(DirectoryInfo dir)
		{
			if (dir.Exists)
			{
				dir.Delete(true);
			}
			dir.Create();
			dir.Refresh();
			return dir;
		}
	}
}
