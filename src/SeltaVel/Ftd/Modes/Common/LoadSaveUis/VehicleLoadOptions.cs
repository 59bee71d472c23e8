/*
 * Holds the state behind the vehicle-load menu: a blueprint tree browser, the cost of the selected
 * blueprint, the team to spawn on and a faction drop-down. Selection changes run UpdateFileData,
 * which loads the blueprint, calculates its costs and shows a 3D preview that stays up while
 * MenuActive is true. The spawn team lives in a static field, so it carries over between instances
 * until a universe change resets it. Accept loads the selection either with the chosen team and
 * profile options or with fixed defaults on the player's team.
 */
using Assets.Scripts.Gui;
using Assets.Scripts.Persistence;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Id;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.ObjViewer;
using SeltaVel.Ui.TreeSelection;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using UnityEngine;
using Component = UnityEngine.Component;

namespace SeltaVel.Ftd.Modes.Common.LoadSaveUis
{
	public class VehicleLoadOptions
	{
		public static ILocFile _locFile;

		public readonly MGameplay_Ftd Options;

		/// <summary>
		/// Instance wrapper over the static field, so every instance reads and writes the same
		/// team.
		/// </summary>
		public ObjectId TeamToSpawnOn
		{
			get
			{
				return StaticTeamToSpawnOn;
			}
			set
			{
				StaticTeamToSpawnOn = value;
			}
		}

		public DropDownMenuAlt<ObjectId> DDM_FactionSelect
		{
			get;
			private set;
		}

		/// <summary>
		/// NoLinkage stands for the player's own team, matching the first drop-down item.
		/// </summary>
		public static ObjectId StaticTeamToSpawnOn = ObjectId.NoLinkage;

		public ResourcePacket ResourceCosts
		{
			get;
			private set;
		}

		public TreeSelectorGuiElement<BlueprintFile, BlueprintFolder> TreeSelector
		{
			get;
		}

		public bool FullOptions
		{
			get;
		}

		public bool MenuActive = true;

		static VehicleLoadOptions()
		{
			_locFile = Loc.GetFile("Common_LoadSave_VehicleLoadOptions");
			// Resetting on universe change keeps a faction id from one universe from being reused
			// in another.
			GameEvents.UniverseChange.RegWithEvent(ClearTeamSelection, false);
		}

		public VehicleLoadOptions(bool fullOptions)
		{
			FullOptions = fullOptions;
			Options = ProfileManager.Instance.GetModule<MGameplay_Ftd>();
			BlueprintFolder combinedBlueprintFolder = GameFolders.GetCombinedBlueprintFolder(false);
			TreeSelector = FtdGuiUtils.GetFileBrowserFor(combinedBlueprintFolder);
			TreeSelector.SetOnSelectionChangedCallback(UpdateFileData);
			TreeSelector.ScaleTheUi = false;
			TreeSelector.Refresh();
			// A remembered selection is rechecked on disk; if the file is gone, the selection is
			// cleared rather than previewed.
			if (TreeSelector.HasSelection)
			{
				TreeSelector.CurrentData.FileSource.Refresh();
				if (TreeSelector.CurrentData.Exists)
				{
					UpdateFileData(TreeSelector.CurrentData);
				}
				else
				{
					TreeSelector.ClearSelection();
				}
			}
			// Under unit testing the drop-down is never built, so DDM_FactionSelect stays null.
			if (SeltaVel.Core.Constants.Get.IsUnitTesting)
			{
				return;
			}
			MakeTheDropDown();
		}

		private static void ClearTeamSelection()
		{
			StaticTeamToSpawnOn = ObjectId.NoLinkage;
		}

		private void MakeTheDropDown()
		{
			DDM_FactionSelect = new DropDownMenuAlt<ObjectId>(TextAnchor.MiddleCenter);
			// One slot per faction plus the "My team" entry at index 0, e.g. 3 factions give 4
			// items, with faction i stored at i + 1.
			DropDownMenuAltItem<ObjectId>[] array = new DropDownMenuAltItem<ObjectId>[FactionSpecifications.i.FactionCount + 1];
			array[0] = new DropDownMenuAltItem<ObjectId>
			{
				Name = _locFile.Get("DropDown_Team", "My team"),
				ToolTip = _locFile.Get("DropDown_Team_Tip", "Spawn on my team"),
				ObjectForAction = ObjectId.NoLinkage
			};
			for (int i = 0; i < FactionSpecifications.i.FactionCount; i++)
			{
				FactionSpecificationFaction factionSpecificationFaction = FactionSpecifications.i.Factions[i];
				array[i + 1] = new DropDownMenuAltItem<ObjectId>
				{
					Name = factionSpecificationFaction.Name,
					ToolTip = _locFile.Format("Tip_SpawnOnEnemyTeam", "Spawn on enemy team {0}", factionSpecificationFaction.Name),
					ObjectForAction = factionSpecificationFaction.Id
				};
			}
			DDM_FactionSelect.SetItems(array);
		}

		public void Accept()
		{
			// Full options use the selected team and the profile's LoadIntoChair and SlowBuild
			// settings; otherwise the load uses MyTeam with all three flags false.
			if (FullOptions)
			{
				LoadingHelper.Load(TreeSelector.CurrentData, TeamToSpawnOn, Options.LoadIntoChair, Options.SlowBuild, true);
			}
			else
			{
				LoadingHelper.Load(TreeSelector.CurrentData, GAME_STATE.MyTeam, false, false, false);
			}
		}

		private void UpdateFileData(BlueprintFile file)
		{
			if (file == null)
			{
				// A null or missing file clears ResourceCosts so a stale cost is not shown.
				ResourceCosts = null;
				return;
			}
			file.FileSource.Refresh();
			if (!file.Exists)
			{
				ResourceCosts = null;
				return;
			}
			Blueprint blueprint = file.Load(true);
			ResourceCosts = blueprint.CalculateResourceCost(ValueQueryType.SubsAndDrones);
			if (SeltaVel.Core.Constants.Get.IsUnitTesting)
			{
				return;
			}
			RenderObj(blueprint);
		}
		private void RenderObj(Blueprint bp)
		{
			DesignViewer designViewer = R_Vehicles.DesignViewer.InstantiateACopy().EnsureComponent<DesignViewer>();
			designViewer.View(bp);
			// The preview uses a fixed 1280 by 800 rect and ends once the predicate turns true,
			// meaning MenuActive has been set false.
			ObjViewer.GetSingleton().BeginDisplay(designViewer.transform, new Rect(0f, 0f, 1280f, 800f), () => !MenuActive);
		}
	}
}
