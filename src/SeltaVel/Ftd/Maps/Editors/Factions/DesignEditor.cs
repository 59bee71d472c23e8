/*
 * Edits one faction design from the map editor's faction setup, keeping the design's in-memory
 * data and its saved blueprint file in step. Setting changes run the same action twice: once on
 * the design's ZENLELIX and once on a freshly loaded copy of the blueprint, which is then saved.
 * The test-spawn and scuttling actions go through Spawn, which places the blueprint near the
 * camera on the player's team. Spawn returns null when no blueprint file exists, and each caller
 * then plays the failure sound. Deletion asks for confirmation and, once confirmed, removes the
 * design from the editor's selected faction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Persistence;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.Constructs.Modules.Main.Scuttling;
using SeltaVel.Ftd.Persistence.Inits;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets.Forces;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.FromTheDepths.Planets.Map.Editors;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Special.PopUps;
using UnityEngine;
using SeltaVel.Core.ConstructSpecialInfo;

namespace SeltaVel.Ftd.Maps.Editors.Factions
{
    public class DesignEditor
    {
        /// <summary>
        /// Static, so every editor shares one localisation file; each Format call passes an English
        /// fallback text alongside its key.
        /// </summary>
        public static ILocFile _locFile = Localisation.Loc.GetFile("Maps_DesignEditor");
        private readonly MapEditorFactionSetup _editor;

        public DesignEditor(MapEditorFactionSetup editor, WorldSpecificationFactionDesign design)
        {
            _editor = editor;
            Design = design;
            // The faction is looked up from the design's id once, here; it has a setter, so it can
            // be replaced later.
            Faction = design.Id.FactionSpec();
        }

        public bool IsSpawningAndSaving => _editor.IsSpawningAndSaving;

        public WorldSpecificationFactionDesign Design { get; }

        public FactionSpecificationFaction Faction { get; set; }

        public WorkshopItemRequest WorkshopRequest = null;

        /// <summary>
        /// Set to true only in the confirmed branch of DeleteButton, after the design has been
        /// removed from the faction.
        /// </summary>
        public bool DoneWith = false;

        public void SetTravelMode(ForceTravelRestrictions forceTravelRestrictions)
        {
            // The setting is applied to the design's own ZENLELIX and then to the blueprint file.
            // If ModifyBlueprint finds no file, only the in-memory value changes.
            Action<ConstructableSpecialInfo> action = delegate(ConstructableSpecialInfo ZENLELIX)
            {
                ZENLELIX.TravelRestrictions = forceTravelRestrictions;
            };
            action(this.Design.ZENLELIX);
            this.ModifyBlueprint(action);
        }

        public void LoadAttributesFromFile()
        {
            // The attributes are harvested first, then world-state forces are refreshed, and the
            // checksum is requested last, so each step sees the newly harvested values.
            if (this.Design.GetBlueprintFile(false).Exists)
            {
                Blueprint blueprint = this.Design.GetBlueprintFile(false).Load(true);
                this.Design.HarvestAttributesFromBlueprint(blueprint);
                this.UpdateWorldStateForces();
                this.Design.GetChecksum(true);
                return;
            }
            GUISoundManager.GetSingleton().PlayFailure();
        }

        private void UpdateWorldStateForces()
        {
            // Walks every instance, then each faction, fleet and force, and calls ChangeDesignId
            // with the force's existing DesignId against FactionSpecifications.i. The id stays the
            // same, but the call runs again against the current specifications.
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
		/// The out parameter is assigned before the existence check, so callers get the file even
		/// when null is returned.
		/// </summary>
		private MainConstruct Spawn(out BlueprintFile file)
		{
            file = this.Design.GetBlueprintFile(false);
			if (file.Exists)
			{
				Blueprint blueprint = file.Load(true);
				Vector3 a = CameraManager.GetSingleton().Position;
				// The horizontal position is the camera position plus a random offset from
				// RandomVector3(500f). The height is then replaced by the y of the design's random
				// spawn point offset.
				a += SeltaVel.Core.Help.Vectors.RandomVector3(500f);
				a.y = this.Design.GetRandomSpawnPointOffset().y;
				BlueprintInitialisation blueprintInitialisation = new BlueprintInitialisation();
				// The frame position is converted to a universal position, and the construct
				// spawns on the player's team with IgnoreDamage and Creative instructions.
				MainConstruct result = blueprintInitialisation.Run(new BlueprintPositioning(SeltaVel.Core.UniverseRepresentation.PlanetList.MainFrame.FramePositionToUniversalPosition(a), Quaternion.identity), new Blueprint2Construct(blueprint, SpawnInstructions.IgnoreDamage | SpawnInstructions.Creative)
				{
					AssignNameToForce = true
				}, GAME_STATE.MyTeam);
				return result;
			}
			return null;
		}

        public void SpawnFor120Seconds()
        {
            BlueprintFile file;
            MainConstruct mainConstruct = this.Spawn(out file);
            if (mainConstruct != null)
            {
                // Only when the construct has at least one chair is the player's movement root
                // transform passed to the first chair's Secondary action.
                if (mainConstruct.iBlockTypeStorage.ChairStore.Count > 0)
                {
                    mainConstruct.iBlockTypeStorage.ChairStore.Blocks[0].Secondary(ClientInterface.GetInterface().Get_I_All_Movement().GetRootTransform());
                }
                WorldMap.Instance.DeactivateGui(GuiDeactivateType.OnDeactivate);
                // The test spawn removes itself after 120 seconds.
                mainConstruct.BeginDestructionTimer(120f);
                return;
            }
            GUISoundManager.GetSingleton().PlayFailure();
        }

        public void SpawnAndSaveNearInstantly()
        {
            // Reuses the editor's batch spawn-and-save routine with a one-item list.
            CoroutineLaunch.StartThisCoroutine(this._editor.SpawnAndSaveAll(new List<WorldSpecificationFactionDesign>
            {
                this.Design
            }));
        }

		public void DeleteButton()
		{
			GuiPopUp.Instance.Add(new PopupConfirmation(_locFile.Format("Popup_DeleteDesign", "Delete {0}", this.Design.Name), _locFile.Format("Popup_DeleteDesign_Tip", "Would you like to permanently delete {0}?", this.Design.Name), delegate(bool b)
			{
				if (b)
				{
                    this._editor._selectedFaction.Designs.RemoveDesign(this.Design);
					this.DoneWith = true;
				}
			}, "Yes", "No"));
		}

		public void SetMaterialProcurement(int procurement)
		{
			Action<ConstructableSpecialInfo> action = delegate(ConstructableSpecialInfo ZENLELIX)
			{
				ZENLELIX.MaterialProcurement0To100 = procurement;
			};
			action(this.Design.ZENLELIX);
			this.ModifyBlueprint(action);
		}

		public void SetEnergyProcurement(int procurement)
		{
			Action<ConstructableSpecialInfo> action = delegate(ConstructableSpecialInfo ZENLELIX)
			{
				ZENLELIX.EnergyProcurement0To100 = procurement;
			};
			action(this.Design.ZENLELIX);
			this.ModifyBlueprint(action);
		}

		private void ModifyBlueprint(Action<ConstructableSpecialInfo> toDo)
		{
			// Does nothing unless the design reports its file as Found and a file object is
			// returned. Otherwise only the caller's in-memory change remains.
			if (this.Design.FileFound == FactionDesignFileFoundState.Found)
			{
                BlueprintFile blueprintFile = this.Design.GetBlueprintFile(false);
				if (blueprintFile != null)
				{
					Blueprint blueprint = blueprintFile.Load(false);
					toDo(blueprint.ZENLELIX);
					// Overwrites the blueprint file with the modified copy.
					blueprintFile.Save(blueprint);
				}
			}
		}

        public void EditScuttling()
        {
            BlueprintFile blueprintFile;
            MainConstruct mainConstruct = this.Spawn(out blueprintFile);
            if (mainConstruct != null)
            {
                // The callback runs EditingDone when the scuttling GUI finishes, capturing this
                // spawn's file and construct.
                new ScuttlingOnly(mainConstruct.Scuttling, delegate
                {
                    this.EditingDone(blueprintFile, mainConstruct);
                }).ActivateGui(GuiActivateType.OnActivate);
                return;
            }
            GUISoundManager.GetSingleton().PlayFailure();
        }

        private void EditingDone(BlueprintFile file, MainConstruct C)
        {
            // Converts the live construct back into a blueprint so the GUI edits are written to
            // the design's file, then the construct is removed after 2 seconds.
            file.Save(Assets.Scripts.BlueprintConverter.Convert(C, true));
            C.BeginDestructionTimer(2f);
        }

        public void CopyScuttling()
        {
            BlueprintFile blueprintFile;
            MainConstruct mainConstruct = this.Spawn(out blueprintFile);
            if (mainConstruct != null)
            {
                // Only copies the scuttling data; the blueprint file is not touched, and the
                // spawned construct is discarded after 2 seconds.
                CopyPaster.Copy<ScuttlingData>(mainConstruct.Scuttling.Data);
                mainConstruct.BeginDestructionTimer(2f);
                return;
            }
            GUISoundManager.GetSingleton().PlayFailure();
        }

		/// <summary>
		/// Returns an IEnumerator, so it only runs as a coroutine; calling it directly does
		/// nothing.
		/// </summary>
		public IEnumerator PasteScuttling()
		{
            BlueprintFile file;
            MainConstruct C = this.Spawn(out file);
            if (C != null)
			{
				CopyPaster.Paste<ScuttlingData>(C.Scuttling.Data);
				// Waits 2 seconds after pasting before converting the construct and saving it over
				// the file, then the construct is destroyed after 1 second.
				yield return new WaitForSeconds(2f);
				file.Save(Assets.Scripts.BlueprintConverter.Convert(C, true));
				C.BeginDestructionTimer(1f);
			}
			else
			{
				GUISoundManager.GetSingleton().PlayFailure();
			}
		}
    }
}
