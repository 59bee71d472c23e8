/*
 * Replaces a force's design with another blueprint, either chosen by the user or found by name in
 * the player's folder. RetrofitOptions backs a file browser. It classifies the selected blueprint
 * against the force and then requests the retrofit. RetrofitWizard checks for a newer or locally
 * changed version and asks before requesting one. RetrofitThisForce carries out the swap. It keeps
 * blocks that match the old design, refunds material for the removed ones as a resource dump, and
 * puts the force into repair mode.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Gui;
using Assets.Scripts.Persistence;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.JsonPlus.Converters;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Game.OutOfPlayRepairs;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.TreeSelection;
using UnityEngine;
using SeltaVel.Core.ConstructSpecialInfo;
using SeltaVel.Core.Id;

namespace SeltaVel.Ftd.Game.Retrofit
{
	/// <summary>
	/// Holds the force's original blueprint name, version, author and cost, and the blueprint
	/// currently picked in the browser. GetOutcome compares that pick against the original values.
	/// </summary>
	public class RetrofitOptions
	{
		public static ILocFile _locFile = Loc.GetFile("Game_Retrofit_RetrofitOptions");

		public Blueprint SelectedBlueprint;

		public readonly Force Force;

		public readonly ResourcePacket ForceResourceCost;

		public readonly string ForceBlueprintName;

		public readonly int ForceBlueprintVersion;

		public readonly CreatorDetails ForceAuthor;

		public TreeSelectorGuiElement<BlueprintFile, BlueprintFolder> TreeSelector { get; }

		public RetrofitOptions(Force force)
		{
			Force = force;
			BlueprintFolder combinedBlueprintFolder = GameFolders.GetCombinedBlueprintFolder(false);
			Blueprint blueprint = force.Source.GetBlueprint();
			ForceBlueprintName = blueprint.blueprintName;
			ForceBlueprintVersion = blueprint.blueprintVersion;
			// A force in play reads its author and cost from its live construct, including
			// sub-objects. Otherwise both come from its stored blueprint source.
			if (force.IsInPlay)
			{
				ForceAuthor = force.C.CreatorDetails;
				ForceResourceCost = force.C.MainBasicsRestricted.GetResourceCost(ValueQueryType.IncludeSubObjects);
			}
			else
			{
				ForceResourceCost = force.Source.GetResourceCost(ValueQueryType.IncludeSubObjects);
				ForceAuthor = force.Source.GetBlueprint().AuthorDetails;
			}
			TreeSelector = FtdGuiUtils.GetFileBrowserFor(combinedBlueprintFolder);
			TreeSelector.ScaleTheUi = false;
			TreeSelector.SetOnSelectionChangedCallback(UpdateFileData);
			// Preselects the first file whose name matches the force's blueprint. The following
			// explicit call then sets SelectedBlueprint in case the callback did not fire.
			TreeSelector.SelectMatching((BlueprintFile t) => t.Name == ForceBlueprintName);
			UpdateFileData(TreeSelector.CurrentData);
		}

		/// <summary>
		/// Ignores its argument and reads the browser's current item. A missing or nonexistent file
		/// clears the selection. Otherwise the blueprint is loaded and its resource cost computed.
		/// </summary>
		private void UpdateFileData(BlueprintFile file)
		{
			if (TreeSelector.CurrentData == null || !TreeSelector.CurrentData.Exists)
			{
				SelectedBlueprint = null;
			}
			else if (Force != null)
			{
				SelectedBlueprint = TreeSelector.CurrentData.Load();
				SelectedBlueprint.CalculateResourceCost(ValueQueryType.None);
			}
		}

		/// <summary>
		/// Checked in this order: nothing selected gives None, a different construct type gives
		/// NonIdenticalTypes, the same name and version gives Revert, and any other name or version
		/// gives Retrofit. Each case returns a localised message.
		/// </summary>
		public string GetOutcome(out RetrofitOutcome outcome)
		{
			if (SelectedBlueprint != null)
			{
				if (SelectedBlueprint.GetConstructableType() == Force.GetConstructableType())
				{
					if (SelectedBlueprint.blueprintVersion != ForceBlueprintVersion || SelectedBlueprint.blueprintName != ForceBlueprintName)
					{
						outcome = RetrofitOutcome.Retrofit;
						return _locFile.Format("Return_Retrofit", "Retrofit to {0} <color=cyan>v{1}</color>", SelectedBlueprint.blueprintName, SelectedBlueprint.blueprintVersion);
					}
					outcome = RetrofitOutcome.Revert;
					return _locFile.Format("Return_RevertUnsaved", "Revert unsaved changes and return to {0} <color=cyan>v{1}</color>", SelectedBlueprint.blueprintName, SelectedBlueprint.blueprintVersion);
				}
				outcome = RetrofitOutcome.NonIdenticalTypes;
				return _locFile.Get("Return_IdenticalConstructTypes", "Retrofitting can only be done between identical construct types (vehicles, structures, fortresses)");
			}
			outcome = RetrofitOutcome.None;
			return _locFile.Get("Return_RetrofittingOptions", "Select a design to see retrofitting options into it");
		}

		/// <summary>
		/// Sends the request only for Retrofit or Revert. Otherwise it plays the failure sound and
		/// returns false.
		/// </summary>
		public bool ApplyOutcome()
		{
			RetrofitOutcome outcome;
			GetOutcome(out outcome);
			if (outcome == RetrofitOutcome.Retrofit || outcome == RetrofitOutcome.Revert)
			{
				RetrofitRequestSync.RequestARetrofit(Force, SelectedBlueprint);
				return true;
			}
			GUISoundManager.GetSingleton().PlayFailure();
			return false;
		}
	}

	public static class RetrofitWizard
	{
		public static ILocFile _locFile;

		static RetrofitWizard()
		{
			_locFile = Loc.GetFile("Game_Retrofit_RetrofitForceAccurate");
		}

		/// <summary>
		/// Looks the force's blueprint up by name in the player's folder only. It then shows one of
		/// four popups: not found, revert or upgrade when the construct's design has changed,
		/// already latest, or update available. The file is loaded only if the user confirms.
		/// </summary>
		public static void CheckForUplift(Force f)
		{
			Blueprint blueprint = f.Source.GetBlueprint();
			BlueprintFile blueprintFile = Search(GameFolders.GetPlayerBlueprintFolderOnly(), blueprint.blueprintName);
			if (blueprintFile == null)
			{
				GuiPopUp.Instance.Add(new PopupInfo(_locFile.Get("Popup_NoBlueprintFound", "No blueprint found"), _locFile.Format("Popup_NoBlueprintFound_Tip", "No matching blueprint was found for {0} so the automatic update cannot continue", blueprint.blueprintName)));
			}
			else if (f.C != null && f.C.designChanged)
			{
				// With local changes and the same version on disk, the offer is to revert.
				// Otherwise it is to upgrade to the version on disk.
				if (blueprint.blueprintVersion == blueprintFile.Version)
				{
					GuiPopUp.Instance.Add(new PopupConfirmation(_locFile.Get("Popup_Revert", "Revert available"), _locFile.Format("Popup_Revert_Tip", "{0} has local modifications from version {1}. Shall we revert?", blueprint.blueprintName, blueprintFile.Version), delegate(bool b)
					{
						if (b)
						{
							RetrofitRequestSync.RequestARetrofit(f, blueprintFile.Load());
						}
					}, "Yes", "No"));
				}
				else
				{
					GuiPopUp.Instance.Add(new PopupConfirmation(_locFile.Get("Popup_Revert", "Revert available"), _locFile.Format("Popup_Revert_Tip2", "{0} has local modifications from version {1}. Version {2} exists- Shall we upgrade to version {2}?", blueprint.blueprintName, blueprint.blueprintVersion, blueprintFile.Version), delegate(bool b)
					{
						if (b)
						{
							RetrofitRequestSync.RequestARetrofit(f, blueprintFile.Load());
						}
					}, "Yes", "No"));
				}
			}
			else if (blueprintFile.Version == blueprint.blueprintVersion)
			{
				// No local changes and a matching version leave nothing to do, so only an
				// information popup is shown.
				GuiPopUp.Instance.Add(new PopupInfo(_locFile.Get("Popup_LatestVersion", "Latest version"), _locFile.Format("Popup_LatestVersion_Tip", "You're already at the latest version of {0} (version {1})", blueprint.blueprintName, blueprint.blueprintVersion)));
			}
			else
			{
				GuiPopUp.Instance.Add(new PopupConfirmation(_locFile.Get("Popup_Update", "Update available"), _locFile.Format("Popup_Update_Tip", "{0} is at version {1} but a version {2} exists. Shall we update?", blueprint.blueprintName, blueprint.blueprintVersion, blueprintFile.Version), delegate(bool b)
				{
					if (b)
					{
						RetrofitRequestSync.RequestARetrofit(f, blueprintFile.Load());
					}
				}, "Yes", "No"));
			}
		}

		/// <summary>
		/// Depth-first search that checks a folder's files before its subfolders. It returns the
		/// first exact name match, or null if none is found.
		/// </summary>
		private static BlueprintFile Search(BlueprintFolder rootFolder, string blueprintName)
		{
			foreach (BlueprintFile file in rootFolder.GetFiles())
			{
				if (file.Name == blueprintName)
				{
					return file;
				}
			}
			foreach (BlueprintFolder folder in rootFolder.GetFolders().Cast<BlueprintFolder>())
			{
				BlueprintFile blueprintFile = Search(folder, blueprintName);
				if (blueprintFile != null)
				{
					return blueprintFile;
				}
			}
			return null;
		}

		/// <summary>
		/// The order matters. The special-info snapshot and the old blueprint must be read before
		/// f.Source is replaced. Stored resources are taken out before the rebuild and handed back
		/// afterwards. State from the snapshot is copied only after the new blueprint's info is
		/// applied.
		/// </summary>
		public static void RetrofitThisForce(Force f, Blueprint newBP)
		{
			ConstructableSpecialInfo constructableSpecialInfo = new ConstructableSpecialInfo(f.ZENLELIX.ZENLELIX);
			RawAndProcessedResourcePacket rawAndProcessedResourcePacket = new RawAndProcessedResourcePacket();
			rawAndProcessedResourcePacket.TakeFrom(f.Data.ResourceStore);
			Blueprint blueprint = f.Source.GetBlueprint();
			// Refund equals the old design's alive cost minus the material of blocks that are
			// kept. For example, 1000 alive minus 700 kept leaves 300 of material for the removed
			// blocks.
			ResourcePacket resourcePacket = blueprint.CalculateResourceCost(ValueQueryType.AliveOnly);
			resourcePacket.Subtract(FlagUnchangedBlocks(newBP, blueprint));
			f.Source = new ForceBlueprintSource(newBP, f.Data);
			ZenlelixAmmender.RetrofitThisForce(f.ZENLELIX);
			ForceRetrofitRepairer.RepairRetrofitBlocks(f);
			rawAndProcessedResourcePacket.GiveTo(f.Data.ResourceStore);
			// Clients skip this step, so the dump is created only where the game is not a client.
			// It holds the refund plus the converted value of the stored-resources packet.
			if (!Net.IsClient)
			{
				ResourceDumpSync.CreateNewDump(f.GetUniversalPositionOfForce(), f.FactionId, rawAndProcessedResourcePacket.GetConvertedMaterialValue() + resourcePacket.Material, 0f);
			}
			ConstructableSpecialInfo newBlueprintInfo = new ConstructableSpecialInfo(newBP.ZENLELIX.ZENLELIX);
			ZenlelixAmmender.RetrofitToThisBlueprint(f.ZENLELIX, newBlueprintInfo);
			ZenlelixAmmender.CopyOverOnlyTheStateStuffWhenRetrofittingForce(f.ZENLELIX, constructableSpecialInfo);
			f.ZENLELIX.RepairMode = RepairMode.Repairing;
		}

		/// <summary>
		/// Marks every block of the new blueprint dead, then revives each block that matches an
		/// alive old block at the same BLP position with the same id and BLR. It adds up the
		/// material cost of revived blocks whose item definition is found. Sub-constructs are
		/// matched by local position and handled recursively, and their totals are added to the
		/// result.
		/// </summary>
		private static float FlagUnchangedBlocks(Blueprint BP, Blueprint oldBP)
		{
			BP.SetAllBlocksDeadRecursive(DeadState.Dead);
			float keptMaterial = 0f;
			int blockCount = BP.BlockIds.Length;
			int oldBlockCount = oldBP.BlockIds.Length;
			int subConstructCount = BP.GetNumberOfSubConstructablesDirectlyOnThisBlueprint();
			int oldSubConstructCount = oldBP.GetNumberOfSubConstructablesDirectlyOnThisBlueprint();
			// Keyed by position. If two old blocks share a position, the later index overwrites
			// the earlier one.
			Dictionary<Vector3, int> oldBlockIndexByPosition = new Dictionary<Vector3, int>(oldBlockCount);
			Dictionary<Vector3, Blueprint> oldSubConstructByPosition = new Dictionary<Vector3, Blueprint>(oldSubConstructCount);
			for (int i = 0; i < oldBlockCount; i++)
			{
				oldBlockIndexByPosition[oldBP.BLP[i]] = i;
			}
			for (int j = 0; j < oldSubConstructCount; j++)
			{
				Blueprint oldSubConstruct = oldBP.GetSubConstructableDirectlyOnThisBlueprint(j);
				oldSubConstructByPosition[oldSubConstruct.LocalPosition] = oldSubConstruct;
			}
			ModificationComponentContainerItem modificationComponentContainerItem = Configured.i.Get<ModificationComponentContainerItem>();
			for (int k = 0; k < blockCount; k++)
			{
				if (oldBlockIndexByPosition.TryGetValue(BP.BLP[k], out var oldIndex) && oldBP.BlockState[oldIndex] == DeadState.Alive && BP.BlockIds[k] == oldBP.BlockIds[oldIndex] && BP.BLR[k] == oldBP.BLR[oldIndex])
				{
					ItemDefinition itemDefinition = modificationComponentContainerItem.FindUsingTheRuntimeId(BP.BlockIds[k], out var found);
					if (found)
					{
						keptMaterial += (float)itemDefinition.Cost.Material;
						BP.BlockState[k] = DeadState.Alive;
						BP.AliveCount++;
					}
				}
			}
			// A new sub-construct with no old counterpart at the same local position stays
			// entirely dead and adds nothing to the kept total.
			for (int l = 0; l < subConstructCount; l++)
			{
				Blueprint subConstruct = BP.GetSubConstructableDirectlyOnThisBlueprint(l);
				if (oldSubConstructByPosition.TryGetValue(subConstruct.LocalPosition, out var oldSubConstruct))
				{
					keptMaterial += FlagUnchangedBlocks(subConstruct, oldSubConstruct);
				}
				else
				{
					subConstruct.SetAllBlocksDeadRecursive(DeadState.Dead);
				}
			}
			return keptMaterial;
		}
	}
}
