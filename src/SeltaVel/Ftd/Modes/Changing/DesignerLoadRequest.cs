/*
 * Switches the game into a designer instance, configured by the public fields before the change
 * runs. PriorToChange sets the instance game type and passes the mission id on. AwakeFromChange
 * either loads the instance named by DesignerId or builds a default designer instance with
 * infinite resources and a resource zone. StartFromChange, only when DesignerId has no linkage,
 * spawns the player and then the first available of these: the mission forces, the ToSpawn
 * blueprint, the profile's default construct, or a built-in starter blueprint. Blueprints spawn
 * with damage ignored in creative mode, and where a player exists it is repositioned near them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Persistence;
using SeltaVel.Common.Modes;
using SeltaVel.Core;
using SeltaVel.Core.AnalyticLogging;
using SeltaVel.Core.Id;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.FleetAndForceSaveAndSynch;
using SeltaVel.Ftd.Persistence.Inits;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ftd.Planets.Instances.InstancePersistentSetups;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Ftd.Planets.LoadingAndSaving;
using SeltaVel.Ftd.Terrain;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.Game;
using SeltaVel.PlayerProfiles;
using UnityEngine;
using Headers = SeltaVel.Ftd.Planets.Instances.Headers;

namespace SeltaVel.Ftd.Modes.Changing
{
	public class DesignerLoadRequest : ModeChangeSequence
	{
		/// <summary>
		/// When non-null it becomes the current planet in AwakeFromChange; otherwise the already
		/// current Planet.i is used.
		/// </summary>
		public Planet Planet = null;

		public ObjectId MissionId = ObjectId.NoLinkage;

		/// <summary>
		/// Decides both paths: AppearsValid loads an existing designer instance, and HasNoLinkage
		/// makes StartFromChange spawn the player and default constructs.
		/// </summary>
		public ObjectId DesignerId = ObjectId.NoLinkage;

		public KnowledgeGuideStub KnowledgeStub { get; set; } = null;

		/// <summary>
		/// When it holds any entries, these forces take priority over ToSpawn, the default
		/// construct and the vanilla spawn.
		/// </summary>
		public List<InstanceForceUsageSpec> Forces = new List<InstanceForceUsageSpec>();

		public Blueprint ToSpawn = null;

		/// <summary>
		/// Only consulted when there are no forces, no ToSpawn and no default construct name.
		/// </summary>
		public bool SpawnVanilla = true;

		public override void PriorToChange()
		{
			GAME_STATE.SetGameType(enumGameType.instance);
			// Kept on the static MainMenuSpecialOptions so the mission id outlives this request
			// object.
			MainMenuSpecialOptions.MissionId = this.MissionId;
		}

		public override void AwakeFromChange()
		{
			A.LogCustomEvent(EventName.GameLaunched);
			if (this.Planet != null)
			{
				PlanetLoader.UseThisPlanet(this.Planet, false);
			}
			if (this.DesignerId.AppearsValid)
			{
				// The named instance is selected as a new initiation and then loaded as a fresh
				// spawn.
				Planet.i.SelectAnInstance(this.DesignerId, Headers.InstanceType.Designer, PostLoadInitiateType.New);
				PlanetInstanceLoad.LoadInstance(SpawnReason.Fresh, null);
			}
			else
			{
				// The planet file can be null, in which case the main frame keeps its current
				// universe coordinates.
				if (Planet.i.File != null)
				{
					CoordFrameController.Instance.SetMainFrameUniverseCoords(Planet.i.File.Header.GetDefaultWorldPosition(), false);
				}
				Planet.i.SetupADefaultInstance();
				// These header edits come after SetupADefaultInstance so they overwrite its
				// defaults: no fog of war, full alive spawning, full designer options and AI
				// clean-up with fresh clean-up settings.
				InstanceSpecification.i.Header.Type = Headers.InstanceType.Designer;
				InstanceSpecification.i.Header.CommonSettings.FogOfWarType = Headers.FogOfWarType.None;
				InstanceSpecification.i.Header.CommonSettings.BlueprintSpawningOptions = Headers.BlueprintSpawningOptions.FullAlive;
				InstanceSpecification.i.Header.CommonSettings.DesignerOptions = Headers.DesignerOptions.FullDesigner;
				InstanceSpecification.i.Header.CommonSettings.ConstructableCleanUpSettings = new ConstructableCleanUpSettings();
				InstanceSpecification.i.Header.CommonSettings.ConstructableCleanUp = Headers.ConstructableCleanUp.Ai;
				InstanceSpecification.i.Header.CommonSettings.DisplayRelationshipMatrix = false;
				// The resource zone is not spawned while unit testing, but resources are still
				// made infinite.
				if (!Constants.Get.IsUnitTesting)
				{
					this.SpawntheRz();
				}
				ResourceManager.SetResourcesInfinite();
			}
			if (this.KnowledgeStub != null)
			{
				MainMenuSpecialOptions.KnowledgeStub = this.KnowledgeStub;
			}
		}

		private void SpawntheRz()
		{
			// Uses the same x and z frame coordinates (-100, -200) as the fallback player spawn in
			// SpawnPlayerAndDefaultStuff.
			R_Gameplay.ResourceZone.InstantiateACopy(new Vector3(-100f, 50f, -200f), Quaternion.identity);
		}

		public override void StartFromChange()
		{
			if (this.DesignerId.HasNoLinkage)
			{
				// The vanilla argument is true whenever the designer id does not appear valid.
				this.SpawnPlayerAndDefaultStuff(this.Forces, !this.DesignerId.AppearsValid);
			}
		}

		public void SpawnPlayerAndDefaultStuff(List<InstanceForceUsageSpec> forces, bool vanilla)
		{
			// Stays null during unit testing, so every later step that positions the player checks
			// for null first.
			PlayerSetupBase player = null;
			if (!Constants.Get.IsUnitTesting)
			{
				player = StaticPlayers.SpawnPlayer();
			}
			// The options are tried in priority order and each one returns early, so only one kind
			// of spawn happens per call.
			if (forces != null && forces.Count > 0)
			{
				this.SpawnMissionForces(forces, player);
				return;
			}
			if (this.ToSpawn != null)
			{
				this.SpawnThis(this.ToSpawn, player);
				return;
			}
			if (Persistence_Extend_PlayerProfiles.CheckDefaultConstructableName(ProfileManager.Instance.GetModule<MPersistence>()))
			{
				this.SpawnDefaultConstruct(player);
				return;
			}
			// Fallback when nothing else spawns: the frame position is converted to universe
			// coordinates and lifted at least 40 units above the terrain.
			Vector3 pos = new Vector3(-100f, 20f, -200f);
			Vector3d position = PlanetList.MainFrame.FramePositionToUniversalPosition(pos);
			position = StaticTerrainAltitude.MoveUniversalPositionAtLeastXUnitsAboveTerrain(position, 40f);
			if (player != null)
			{
				player.GlobalPosition.PositionUsingUniversalPosition(position);
			}
			if (vanilla && this.SpawnVanilla)
			{
				this.SpawnVanillaRaft();
			}
		}

		private void SpawnThis(Blueprint BP, PlayerSetupBase player)
		{
			// The construct spawns 40 units below the nominal resource position and is then lifted
			// to at least 20 above the terrain. The player is placed separately, at the nominal
			// position kept at least 40 above the terrain.
			Vector3d vector3d = StaticCommonPositions.NominalResourceUniversalPosition() - new Vector3(0f, 40f, 0f);
			vector3d = StaticTerrainAltitude.MoveUniversalPositionAtLeastXUnitsAboveTerrain(vector3d, 20f);
			MainConstruct C = new BlueprintInitialisation().Run(new BlueprintPositioning(vector3d, Quaternion.identity), new Blueprint2Construct(BP, SpawnInstructions.IgnoreDamage | SpawnInstructions.Creative)
			{
				AssignNameToForce = true
			}, InstanceSpecification.i.GetFirstActivePlayerFactionId(true));
			Vector3d position = StaticTerrainAltitude.MoveUniversalPositionAtLeastXUnitsAboveTerrain(StaticCommonPositions.NominalResourceUniversalPosition(), 40f);
			if (player != null)
			{
				player.GlobalPosition.PositionUsingUniversalPosition(position);
				// Only the first chair block found is used; a construct without chairs leaves the
				// player standing at the position set above.
				Chair chair = C.iBlockTypeStorage.ChairStore.Blocks.FirstOrDefault<Chair>();
				if (chair != null)
				{
					chair.Secondary(player.transform);
				}
			}
		}

		private void SpawnVanillaRaft()
		{
			BlueprintFile file;
			float up;
			Vector3 framePosition;
			// The feature lock picks the spawn. When locked, the raft goes in at frame height 0
			// and is lifted at least 20 above the terrain; otherwise the fortress goes in at
			// height 10 and is lifted at least 1.
			if (Constants.FeatureRelease.IsLocked("spawnconsole"))
			{
				file = GameFolders.GetBuiltInBlueprintFolder().GetFile("Neter/Player/raft.blueprint", false);
				framePosition = new Vector3(-100f, 0f, -200f);
				up = 20f;
			}
			else
			{
				file = GameFolders.GetBuiltInBlueprintFolder().GetFile("Guides/Examples/Spawn-O-Fortress.blueprint", false);
				framePosition = new Vector3(-100f, 10f, -200f);
				up = 1f;
			}
			Vector3d position = PlanetList.MainFrame.FramePositionToUniversalPosition(framePosition);
			MainConstruct mainConstruct = new BlueprintInitialisation().Run(new BlueprintPositioning(StaticTerrainAltitude.MoveUniversalPositionAtLeastXUnitsAboveTerrain(position, up), Quaternion.identity), new Blueprint2Construct(file.Load(true), SpawnInstructions.IgnoreDamage | SpawnInstructions.Creative)
			{
				AssignNameToForce = true
			}, GAME_STATE.MyTeam);
			// Stamps the spawned construct with the current profile's author details.
			mainConstruct.CreatorDetails = ProfileManager.Instance.GetModule<MProgression_Ftd>().GetAuthorStamp();
		}

		private void SpawnDefaultConstruct(PlayerSetupBase player)
		{
			// The file name comes from the profile's default construct setting plus ".blueprint".
			// If the file is missing nothing spawns, and the player stays wherever SpawnPlayer put
			// it.
			BlueprintFile file = GameFolders.GetPlayerBlueprintFolderOnly().GetFile(ProfileManager.Instance.GetModule<MPersistence>().DesignerDefaultConstructableName + ".blueprint", false);
			if (file.Exists)
			{
				Blueprint bp = file.Load(true);
				this.SpawnThis(bp, player);
			}
		}

		private void SpawnMissionForces(List<InstanceForceUsageSpec> forces, PlayerSetupBase player)
		{
			MainConstruct mainConstruct = null;
			// Forces whose mandate or usage is none are dropped, and the spacing below uses the
			// count after this filtering.
			forces = (from t in forces
			where t.Mandate != enumForceMandate.none && t.Usage != enumUseOption.none
			select t).ToList<InstanceForceUsageSpec>();
			int count = forces.Count;
			for (int i = 0; i < count; i++)
			{
				InstanceForceUsageSpec instanceForceUsageSpec = forces[i];
				// Reset on every pass, so after the loop this holds the construct from the last
				// filtered force, or null if that one did not load.
				mainConstruct = null;
				BlueprintFile blueprintFile = instanceForceUsageSpec.GetBlueprintFile();
				if (blueprintFile != null)
				{
					if (blueprintFile.Exists)
					{
						Blueprint bp = blueprintFile.Load(true);
						// Forces are spread 50 units apart along x, starting count*25 units left
						// of the nominal position and 40 units below it. For example, with count 3
						// the x offsets are -75, -25 and +25.
						Vector3d position = StaticCommonPositions.NominalResourceUniversalPosition() - new Vector3((float)(count * 50) / 2f, 40f, 0f) + new Vector3((float)(50 * i), 0f, 0f);
						position = StaticTerrainAltitude.MoveUniversalPositionAtLeastXUnitsAboveTerrain(position, 20f);
						Quaternion rotation = Quaternion.identity;
						mainConstruct = new BlueprintInitialisation().Run(new BlueprintPositioning(position, rotation), new Blueprint2Construct(bp, SpawnInstructions.IgnoreDamage | SpawnInstructions.Creative)
						{
							AssignNameToForce = true
						}, InstanceSpecification.i.GetFirstActivePlayerFactionId(true));
						// Only prescribed forces are claimed through the progression module's
						// MakeItOurs.
						if (instanceForceUsageSpec.Usage == enumUseOption.prescribed)
						{
							ProfileManager.Instance.GetModule<MProgression_Ftd>().MakeItOurs(mainConstruct);
						}
					}
				}
			}
			if (!Constants.Get.IsUnitTesting)
			{
				this.PositionThePlayer(player, mainConstruct);
			}
		}

		private void PositionThePlayer(PlayerSetupBase player, MainConstruct C)
		{
			if (player != null)
			{
				// The player goes to the raw nominal position, without the terrain lift used for
				// the constructs.
				player.GlobalPosition.PositionUsingUniversalPosition(StaticCommonPositions.NominalResourceUniversalPosition());
				if (C != null)
				{
					Chair chair = C.iBlockTypeStorage.ChairStore.Blocks.FirstOrDefault<Chair>();
					if (chair != null)
					{
						chair.Secondary(player.transform);
					}
				}
			}
		}
	}
}
