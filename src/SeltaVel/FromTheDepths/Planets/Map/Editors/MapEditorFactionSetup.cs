using System.Collections;
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Persistence;
using SeltaVel.Core.Id;
using SeltaVel.Core.UiSounds;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.Ftd.Constructs;
using SeltaVel.Ftd.Maps.Editors.Factions;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Resources;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation.Widgets;
using UnityEngine;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Persistence.Inits;

namespace SeltaVel.FromTheDepths.Planets.Map.Editors
{
	/// <summary>
	/// Map editor panel for the factions of the world: pick a faction, see its designs, open a
	/// design's editor, and bring design files up to date by spawning and saving them again.
	/// </summary>
	public class MapEditorFactionSetup : MapEditorSubGUI
	{
		public static ILocFile _locFile = Loc.GetFile("Maps_MapEditorFactionSetup");

		private readonly SO_MapEditorFactionSetup _ss;

		/// <summary>
		/// An editor for each design that has been opened, kept until the editor is done with.
		/// </summary>
		private readonly Dictionary<WorldSpecificationFactionDesign, DesignEditor> _designEditors = new Dictionary<WorldSpecificationFactionDesign, DesignEditor>();

		private Vector2 _factionScroll;

		private Vector2 _designScroll;

		/// <summary>
		/// The faction whose designs are shown.
		/// </summary>
		public FactionSpecificationFaction _selectedFaction;

		/// <summary>
		/// True while designs are being spawned and saved; only one such run goes at a time.
		/// </summary>
		public bool IsSpawningAndSaving { get; private set; }

		public MapEditorFactionSetup(SO_MapEditor so)
		{
			SO = so;
			_ss = LazyLoader.MapEditor_FactionSetup.Get();
		}

		public override void OnGuiActive()
		{
			if (_selectedFaction == null && FactionSpecifications.i.Factions.Count > 0)
			{
				_selectedFaction = FactionSpecifications.i.Factions[0];
			}
		}

		/// <summary>
		/// Drops the editors of designs that were deleted or closed for good.
		/// </summary>
		public override void RegularUpdateEntry()
		{
			List<WorldSpecificationFactionDesign> finished = new List<WorldSpecificationFactionDesign>();
			foreach (KeyValuePair<WorldSpecificationFactionDesign, DesignEditor> pair in _designEditors)
			{
				if (pair.Value.DoneWith)
				{
					finished.Add(pair.Key);
				}
			}
			foreach (WorldSpecificationFactionDesign design in finished)
			{
				_designEditors.Remove(design);
			}
		}

		public override void NotInUse()
		{
		}

		public override void GUIEntry()
		{
			GUILayout.BeginArea(_ss.R_FactionSelect);
			_factionScroll = GUILayout.BeginScrollView(_factionScroll);
			foreach (FactionSpecificationFaction faction in FactionSpecifications.i.Factions)
			{
				string label = faction == _selectedFaction ? "> " + faction.Name : faction.Name;
				if (GUILayout.Button(label))
				{
					_selectedFaction = faction;
					GUISoundManager.GetSingleton().PlayBeep();
				}
			}
			if (MapEditorGuiCommon.NewButton(_locFile.Get("Button_NewFaction", "Add a new faction"), new ToolTip(_locFile.Get("Button_NewFaction_Tip", "Add a new faction to the planet"), 200f)))
			{
				// The new faction is selected at once so its name and description can be edited.
				_selectedFaction = Planet.i.AddNewFactionSpecification(new FactionSpecificationFaction
				{
					Name = _locFile.Get("Faction_Unnamed", "Unnamed faction"),
					AbreviatedName = _locFile.Get("Faction_UnnamedAbbreviation", "Unnamed"),
					Description = new LocalStringScraped(_locFile.Get("Faction_UnwrittenDescription", "Unwritten description"))
				});
			}
			GUILayout.EndScrollView();
			GUILayout.EndArea();
			if (_selectedFaction == null)
			{
				return;
			}
			GuiFactionSettings();
			GUILayout.BeginArea(_ss.R_DesignSelectPanel);
			GUILayout.Label(_locFile.Format("Label_Designs", "Designs of {0}", _selectedFaction.Name), _ss.STYLE_TypeHeader);
			_designScroll = GUILayout.BeginScrollView(_designScroll);
			foreach (WorldSpecificationFactionDesign design in new List<WorldSpecificationFactionDesign>(_selectedFaction.Designs.Designs))
			{
				if (GUILayout.Button(design.Name))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					new DesignUi(GetEditor(design)).ActivateGui();
				}
			}
			GUILayout.EndScrollView();
			if (!IsSpawningAndSaving && GUILayout.Button(_locFile.Get("Button_SpawnAndSaveAll", "Load and save every design")))
			{
				GUISoundManager.GetSingleton().PlayBeep();
				CoroutineLaunch.StartThisCoroutine(SpawnAndSaveAll(new List<WorldSpecificationFactionDesign>(_selectedFaction.Designs.Designs)));
			}
			GUILayout.EndArea();
		}

		/// <summary>
		/// The selected faction's name, abbreviation and description, and its delete button.
		/// </summary>
		private void GuiFactionSettings()
		{
			GUILayout.BeginArea(_ss.R_FactionSettingsPanel);
			MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_Name", "Name"));
			_selectedFaction.Name = GUILayout.TextField(_selectedFaction.Name, _ss.STYLE_NameBox);
			MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_Abbreviation", "Abbreviation"));
			_selectedFaction.AbreviatedName = GUILayout.TextField(_selectedFaction.AbreviatedName, _ss.STYLE_AbbrevNameBox);
			MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_Description", "Description"));
			_selectedFaction.Description.ScrapableEnglish = GUILayout.TextArea(_selectedFaction.Description.ScrapableEnglish, _ss.STYLE_DescriptionBox);
			if (MapEditorGuiCommon.DeleteButton(_locFile.Get("Button_DeleteFaction", "Delete faction"), new ToolTip(_locFile.Get("Button_DeleteFaction_Tip", "Delete this faction permanently"), 200f)))
			{
				FactionSpecificationFaction faction = _selectedFaction;
				GuiPopUp.Instance.Add(new PopupConfirmation(faction.Name, _locFile.Format("Popup_AreYouSure", "Are you sure you want to delete <color=cyan>{0}</color>?", faction.Name), delegate(bool b)
				{
					if (b)
					{
						FactionSpecifications.i.RemoveFaction(faction);
						_selectedFaction = null;
						OnGuiActive();
					}
				}));
			}
			GUILayout.EndArea();
		}

		/// <summary>
		/// Points every force of every instance at its design again, so the forces take up any
		/// change made to the designs.
		/// </summary>
		public void UpdateWorldStateForces()
		{
			Planet.i.ModifyAllInstances(delegate(SeltaVel.Ftd.Planets.Instances.InstanceSpecification t)
			{
				t.Factions.Factions.ForEach(delegate(SeltaVel.Ftd.Planets.Instances.Factions.InstanceFaction fac)
				{
					fac.Fleets.Fleets.ForEach(delegate(SeltaVel.Ftd.Planets.Instances.Factions.Fleets.WorldStateFleet F)
					{
						F.Forces.ForEach(delegate(WorldStateForce f)
						{
							f.ChangeDesignId(FactionSpecifications.i, f.DesignId);
						});
					});
				});
			});
		}

		/// <summary>
		/// Spawns each design from its file, lets it settle for a frame, saves it back to the file
		/// so the file matches the running game version, reads its attributes again and removes it.
		/// </summary>
		public IEnumerator SpawnAndSaveAll(List<WorldSpecificationFactionDesign> designs)
		{
			if (IsSpawningAndSaving)
			{
				yield break;
			}
			IsSpawningAndSaving = true;
			try
			{
				foreach (WorldSpecificationFactionDesign design in designs)
				{
					BlueprintFile file = design.GetBlueprintFile(false);
					if (!file.Exists)
					{
						continue;
					}
					Blueprint blueprint = file.Load(true);
					Vector3 position = CameraManager.GetSingleton().Position;
					position.y = design.GetRandomSpawnPointOffset().y;
					MainConstruct construct = new BlueprintInitialisation().Run(new BlueprintPositioning(SeltaVel.Core.UniverseRepresentation.PlanetList.MainFrame.FramePositionToUniversalPosition(position), Quaternion.identity), new Blueprint2Construct(blueprint, SpawnInstructions.IgnoreDamage | SpawnInstructions.Creative), GAME_STATE.MyTeam);
					if (construct == null)
					{
						continue;
					}
					yield return null;
					Blueprint saved = BlueprintConverter.Convert(construct);
					if (saved != null && file.Save(saved))
					{
						design.HarvestAttributesFromBlueprint(saved);
						design.GetChecksum(true);
					}
					construct.DestroyCompletely(DestroyReason.Wiped, true);
				}
				UpdateWorldStateForces();
			}
			finally
			{
				IsSpawningAndSaving = false;
			}
		}

		/// <summary>
		/// Selects the design's faction and opens the design's editor; an id of no design does
		/// nothing.
		/// </summary>
		public void ShowDesign(FactionObjectId Id)
		{
			WorldSpecificationFactionDesign design = WorldSpecificationFactionDesigns.GetDesignOfFaction(Id);
			if (design == null)
			{
				return;
			}
			_selectedFaction = FactionSpecifications.i.GetFaction(Id.FactionId);
			new DesignUi(GetEditor(design)).ActivateGui();
		}

		private DesignEditor GetEditor(WorldSpecificationFactionDesign design)
		{
			DesignEditor editor;
			if (!_designEditors.TryGetValue(design, out editor))
			{
				editor = new DesignEditor(this, design)
				{
					Faction = _selectedFaction
				};
				_designEditors[design] = editor;
			}
			return editor;
		}
	}
}
