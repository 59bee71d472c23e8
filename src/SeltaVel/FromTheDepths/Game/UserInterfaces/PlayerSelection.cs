/*
 * Holds the list of profile folder names and handles choosing a profile. Picking a name saves it
 * as the default and switches to it. When UseDefault is set, CheckForDefault switches to the saved
 * default on its own. The name "temp" is kept out of the list and is never saved as the default.
 */
using SeltaVel.PlayerProfiles;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
	public class PlayerSelection
	{
		public bool UseDefault;
		public string Highlighted;
		public List<string> PlayerNames = new List<string>();
		public PlayerSelection(bool useDefault, string highlighted)
		{
			this.UseDefault = useDefault;
			this.Highlighted = highlighted;
			this.LoadPlayers();
		}
		public void LoadPlayers()
		{
			string text = Core.Constants.Get.PermanentPaths.AllProfilesDir().ToString();
			if (Directory.Exists(text))
			{
				// A null folder listing becomes an empty list; if the profiles directory is
				// missing, the list keeps its earlier contents.
				this.PlayerNames = (ES2.GetFolders(text) ?? new string[0]).ToList<string>();
				this.PlayerNames.RemoveAll((string t) => t == "temp");
			}
		}
		protected void SaveDefault(string player)
		{
			if (player != "temp")
			{
				OmnipresentOptionsManager.Instance.Options.DefaultProfile = player;
				OmnipresentOptionsManager.Instance.SaveOptions();
			}
		}
		public bool CheckForDefault()
		{
			if (this.UseDefault)
			{
				Profiling.BootProfiler.Add("get default profile string", true);
				string defaultProfile = OmnipresentOptionsManager.Instance.Options.DefaultProfile;
				// This returns true when the default is already the current profile, or when it is
				// found in PlayerNames and switched to. An empty, temp or unlisted default returns
				// false.
				if (!string.IsNullOrEmpty(defaultProfile) && defaultProfile != "temp")
				{
					if (ProfileManager.Instance.GetProfileName() != defaultProfile)
					{
						Profiling.BootProfiler.Next("Iterate over players", true);
						foreach (string playerName in this.PlayerNames)
						{
							if (playerName == defaultProfile)
							{
								Profiling.BootProfiler.Next("change player", true);
								ProfileManager.Instance.ChangePlayer(defaultProfile);
								Profiling.BootProfiler.StopLast();
								return true;
							}
						}
					}
					else
					{
						return true;
					}
				}
				Profiling.BootProfiler.StopLast();
			}
			return false;
		}
		public void OpenCreateNewProfileUi()
		{
			new NewPlayerUi(new NewPlayer()).ActivateGui(SeltaVel.Ui.Displayer.GuiActivateType.Stack);
		}
		public void SelectedThisPlayer(string name)
		{
			this.SaveDefault(name);
			ProfileManager.Instance.ChangePlayer(name);
		}
	}
}
