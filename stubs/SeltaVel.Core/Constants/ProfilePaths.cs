// Replacement for the framework's ProfilePaths (the folders of the current player's profile), written from its callers.
using System.IO;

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

		static DirectoryInfo Dir(params string[] parts)
		{
			return new DirectoryInfo(Path.Combine(parts) + Path.DirectorySeparatorChar);
		}

		public DirectoryInfo AllProfilesDir() => Dir(_allProfiles);
		public DirectoryInfo ProfileRootDir() => Dir(_allProfiles, PlayerName);
		public DirectoryInfo ConstructsDir() => Dir(_allProfiles, PlayerName, "Constructables");
		public DirectoryInfo PrefabDir() => Dir(_allProfiles, PlayerName, "Prefabs");
		public DirectoryInfo OldPrefabDir() => Dir(_allProfiles, PlayerName, "PrefabsOld");
		public DirectoryInfo SubObjectDir() => Dir(_allProfiles, PlayerName, "SubObjects");
		public DirectoryInfo OldSubConstructsDir() => Dir(_allProfiles, PlayerName, "SubConstructables");
		public DirectoryInfo ConstructAutosavesDir() => Dir(_allProfiles, PlayerName, "Constructables", "Autosaves");
		public DirectoryInfo CopiedLogsDir() => Dir(_allProfiles, PlayerName, "Logs");
		public DirectoryInfo GamestateDir() => Dir(_allProfiles, PlayerName, "Gamestates");
		public DirectoryInfo ScreenshotDir() => Dir(_allProfiles, PlayerName, "Screenshots");
		public DirectoryInfo WorkshopTempDir() => Dir(_allProfiles, PlayerName, "Workshop Temp");
		public DirectoryInfo RootModDir() => Dir(_allProfiles, PlayerName, "Mods");
		public DirectoryInfo StreamingLocalisations() => Dir(_allProfiles, PlayerName, "Localisations");

		public DirectoryInfo FreshenWorkshopTempDir()
		{
			return PermanentPaths.Freshen(WorkshopTempDir());
		}
	}
}
