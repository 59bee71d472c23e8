// Replacement for the framework's PermanentPaths (the game's folders outside any player profile), written from its callers.
using System.IO;
using System.Text;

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

		/// <summary>The folder's text with a trailing separator, ready for a file name to be appended.</summary>
		static StringBuilder Text(params string[] parts)
		{
			return new StringBuilder(Path.Combine(parts) + Path.DirectorySeparatorChar);
		}

		static DirectoryInfo Dir(params string[] parts)
		{
			// A trailing separator, so that a file name can be appended to the folder's text.
			return new DirectoryInfo(Path.Combine(parts) + Path.DirectorySeparatorChar);
		}

		public DirectoryInfo RootDir() => Dir(_root);
		public StringBuilder AllProfilesDir() => Text(_root, "Player Profiles");
		public StringBuilder CopiedLogsDir() => Text(_root, "Logs");
		public DirectoryInfo RootModDir() => Dir(_root, "Mods");
		public StringBuilder CustomBattleDir() => Text(_root, "Custom Battles");
		public StringBuilder PlayerImageryDir() => Text(_root, "Imagery");
		public StringBuilder PlayerSoundDir() => Text(_root, "Sounds");
		public StringBuilder WorkshopTempDir() => Text(_root, "Workshop Temp");
		public StringBuilder StreamingDir() => Text(_streaming);
		public StringBuilder StreamingAssetBundlesDir() => Text(_streaming, "AssetBundles");
		public StringBuilder StreamingWorldsDir() => Text(_streaming, "Worlds");
		public StringBuilder StreamingImageryDir() => Text(_streaming, "Imagery");
		public StringBuilder StreamingLocalisations() => Text(_streaming, "Localisations");
		public StringBuilder StreamingSoundDir() => Text(_streaming, "Sounds");

		/// <summary>Empties the workshop temporary folder and returns it.</summary>
		public DirectoryInfo FreshenWorkshopTempDir()
		{
			return Freshen(new DirectoryInfo(WorkshopTempDir().ToString()));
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
