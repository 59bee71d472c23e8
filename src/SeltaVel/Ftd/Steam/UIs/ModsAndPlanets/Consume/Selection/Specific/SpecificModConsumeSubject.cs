/*
 * Backs the detail view for one subscribed mod. The constructor reads the install info and uses
 * the workshop title as the default save name. If the download has a header file, it then looks
 * for an installed copy with the same component id. InstallMod writes the download into a folder
 * under the mod root named by the save name, and Unsubscribe drops the item on Steam and refreshes
 * the shared list.
 */
using System;
using System.Linq;
using SeltaVel.Core.Constants;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Ftd.Steam.UIs.Routines.PlanetsAndMods;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding.FilesAndFolders;
using SeltaVel.Core.UserInterfaces;
using SeltaVel.Ui.Special.PopUps;
using Steamworks;

namespace SeltaVel.Ftd.Steam.UIs.ModsAndPlanets.Consume.Selection.Specific
{
	public class SpecificModConsumeSubject
	{
		public static ILocFile _locFile = Loc.GetFile("Modding_Consume_SpecificModConsumeSubject");

		public string ChosenSavePath
		{
			get
			{
				// Path.Combine returns its second argument as it is when that argument is rooted,
				// and it keeps '..' segments, so this path can point outside the mod root;
				// InstallMod checks it first.
				return System.IO.Path.Combine(Get.PermanentPaths.RootModDir().ToString(), this._subscriptionModSaveName);
			}
		}

		public bool ReadyToSave
		{
			get
			{
				return !string.IsNullOrEmpty(this._subscriptionModSaveName);
			}
		}

		public SpecificModConsumeSubject(ISubscription subscription, IRetriever retriever)
		{
			this.Retriever = retriever;
			this.Subscription = (WorkshopModUpload)subscription;
			this.Subscription.GetInstallInfo();
			this._subscriptionModSaveName = this.Subscription.Title;
			if (this.Subscription.ContentDownloaded && this.Subscription.Incoming.ModFile != null)
			{
				this.Search(new ModFolder(new FilesystemFolderSource(Get.PermanentPaths.RootModDir().ToString(), false), false), this.Subscription.Incoming, this.Subscription.Incoming.ModFile.Header.ComponentId.Guid, this.Subscription.Incoming.ModFile.Header.Version);
			}
		}

		/// <summary>
		/// Searches depth first: a folder's own files are checked before its subfolders. An exact
		/// version match sets MatchingFile and stops the whole search. A match on the id alone sets
		/// OutOfDateFile and the search goes on, so the last such file seen wins.
		/// </summary>
		public bool Search(ModFolder rootFolder, ModFileChecker upload, Guid PlanetGuid, Guid PlanetVersionGuid)
		{
			foreach (ModFile modFile in rootFolder.GetFiles())
			{
				if (modFile.Header.ComponentId.Guid == PlanetGuid)
				{
					if (modFile.Header.Version == PlanetVersionGuid)
					{
						upload.MatchingFile = modFile;
						return true;
					}
					upload.OutOfDateFile = modFile;
				}
			}
			foreach (ModFolder modFolder in rootFolder.GetFolders().Cast<ModFolder>())
			{
				if (this.Search(modFolder, upload, PlanetGuid, PlanetVersionGuid))
				{
					return true;
				}
			}
			return false;
		}

		public void Unsubscribe()
		{
			// Refreshing the retriever shared with the list makes the unsubscribed item drop out
			// of that list.
			SteamUGC.UnsubscribeItem(this.Subscription._pushlishedFileId);
			this.Retriever.Refresh();
		}

		public void InstallMod()
		{
			if (!this.IsInsideRootModDir(this.ChosenSavePath))
			{
				return;
			}
			// A download whose header file is missing has no mod file to copy.
			if (this.Subscription.Incoming.ModFile == null)
			{
				return;
			}
            ModFile modFile = new ModFolder(new FilesystemFolderSource(Get.PermanentPaths.RootModDir().ToString(), false), false).CreateFolder(this._subscriptionModSaveName).CreateFile("header");
			this.Subscription.Incoming.Install(modFile);
			GuiPopUp.Instance.Add(new PopupInfo(SpecificModConsumeSubject._locFile.Get("Popup_SaveCompleted", "Save completed", true), SpecificModConsumeSubject._locFile.Get("Popup_SaveCompleted_Tip", "Mod saved.", true)));
		}

		private bool IsInsideRootModDir(string path)
		{
			// Trailing separators are trimmed so that exactly one is added below. Example: the
			// root 'C:\Mods\' becomes 'C:\Mods', and only paths that start with 'C:\Mods\' pass.
			// That rejects 'C:\ModsOther', and also an empty save name that resolves to the root
			// itself.
			string root = System.IO.Path.GetFullPath(Get.PermanentPaths.RootModDir().ToString()).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar);
			string target = System.IO.Path.GetFullPath(path);
			return target.StartsWith(root + System.IO.Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
		}

		public IRetriever Retriever { get; }

		public string _subscriptionModSaveName { get; set; }

		public WorkshopModUpload Subscription;
	}
}
