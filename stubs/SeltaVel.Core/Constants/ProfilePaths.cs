// Replacement for the framework's ProfilePaths (the folders of the current player's profile), written from its callers.
using System.IO;
using System.Text;

namespace SeltaVel.Core.Constants
{
	public class ProfilePaths : ImportantPaths
	{
		readonly string _allProfiles;

		public ProfilePaths(string allProfilesFolder, string playerName)
		{
			_allProfiles = string.IsNullOrEmpty(allProfilesFolder) ? Path.Combine(Path.GetTempPath(), "game", "Player Profiles") : allProfilesFolder;
			PlayerName = playerName;
		}

		public string PlayerName { get; }

		/// <summary>The folder's text with a trailing separator, ready for a file name to be appended.</summary>
		static StringBuilder Text(params string[] parts)
		{
			return new StringBuilder(Path.Combine(parts) + Path.DirectorySeparatorChar);
		}

		static DirectoryInfo Dir(params string[] parts)
		{
			return new DirectoryInfo(Path.Combine(parts) + Path.DirectorySeparatorChar);
		}

		public StringBuilder AllProfilesDir() => Text(_allProfiles);
		public StringBuilder ProfileRootDir() => Text(_allProfiles, PlayerName);
		public StringBuilder ConstructsDir() => Text(_allProfiles, PlayerName, "Constructables");
		public StringBuilder PrefabDir() => Text(_allProfiles, PlayerName, "Prefabs");
		public StringBuilder OldPrefabDir() => Text(_allProfiles, PlayerName, "PrefabsOld");
		public StringBuilder SubObjectDir() => Text(_allProfiles, PlayerName, "SubObjects");
		public StringBuilder OldSubConstructsDir() => Text(_allProfiles, PlayerName, "SubConstructables");
		public StringBuilder ConstructAutosavesDir() => Text(_allProfiles, PlayerName, "Constructables", "Autosaves");
		public StringBuilder CopiedLogsDir() => Text(_allProfiles, PlayerName, "Logs");
		public StringBuilder GamestateDir() => Text(_allProfiles, PlayerName, "Gamestates");
		public StringBuilder SavesBaseDir() => Text(_allProfiles, PlayerName, "Saves");
		public StringBuilder AdventureModeSavesBaseDir() => Text(_allProfiles, PlayerName, "Adventure Mode Saves");
		public StringBuilder ScreenshotDir() => Text(_allProfiles, PlayerName, "Screenshots");
		public StringBuilder WorkshopTempDir() => Text(_allProfiles, PlayerName, "Workshop Temp");
		public DirectoryInfo RootModDir() => Dir(_allProfiles, PlayerName, "Mods");
		/// <summary>The shipped translations: the install's streaming folder, whichever profile is chosen.</summary>
		public StringBuilder StreamingLocalisations() => Get.PermanentPaths.StreamingLocalisations();

		public DirectoryInfo FreshenWorkshopTempDir()
		{
			return PermanentPaths.Freshen(new DirectoryInfo(WorkshopTempDir().ToString()));
		}
	}
}
