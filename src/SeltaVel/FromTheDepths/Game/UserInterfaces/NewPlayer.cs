/*
 * Creates and validates a new player profile. `NewPlayerName` starts as a localised default,
 * `IsNameOkay` checks it against existing `PlayerNames`, and `CreatePlayer` makes the profile
 * folder, saves defaults, switches to the new profile and copies in default prefabs.
 */
using System;
using System.IO;
using System.Linq;
using SeltaVel.Core.Constants;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
	public class NewPlayer : PlayerSelection
	{
		public string NewPlayerName = NewPlayer._locFile.Get("String_NewPlayerName", "Player", true);

		public NewPlayer() : base(false, "")
		{
		}

		/// <summary>
		/// The folder is created before `SaveDefault` and `ChangePlayer` run, and default prefabs
		/// are copied only after the switch.
		/// </summary>
		public void CreatePlayer()
		{
			string path = Get.ProfilePaths.AllProfilesDir().Append(this.NewPlayerName).ToString();
			Directory.CreateDirectory(path);
			this.SaveDefault(this.NewPlayerName);
			ProfileManager.Instance.ChangePlayer(this.NewPlayerName);
			PrefabSaveAndLoad.CopyAcrossDefaultPrefabs();
		}

		public bool IsNameAlreadyUsed(string newName)
		{
            // The comparison ignores case under the current culture, so "PLAYER" matches an
            // existing "player". A null or empty list means no name counts as used.
            return this.PlayerNames != null && this.PlayerNames.Count != 0 && this.PlayerNames.Any((string t) => string.Equals(t, newName, StringComparison.CurrentCultureIgnoreCase));
		}

		public bool IsNameOkay()
		{
            // An empty or null name fails, but a name made only of spaces passes.
            return !string.IsNullOrEmpty(this.NewPlayerName) && !this.IsNameAlreadyUsed(this.NewPlayerName);
		}

		public static ILocFile _locFile = Loc.GetFile("Menu_Profiles_NewPlayer");
	}
}
