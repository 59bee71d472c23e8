/*
 * Holds one custom battle's runtime data: the settings it was built from, the teams and their
 * spawned vehicles, timing, and the running, setup and finished flags. Start tears down what the
 * previous battle left (forces, pooled effects, factions), then creates a faction per setup team,
 * spawns every blueprint, hands out materials, records the start time, pauses, and writes despawn
 * and resource-drop settings into the instance header. Reset returns to setup mode, during which
 * the progression draws placement boxes. Each physics step the progression calls Update and
 * HasSomeoneWon, and BattleFinished pauses the game when a victor appears.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.ScriptableObjects;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Help;
using SeltaVel.Core.Drawing;
using SeltaVel.Ui.CustomBattleMode;
using SeltaVel.Core.Geometry;
using System;
using UnityEngine;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Persistence;
using SeltaVel.Ftd.Avatar.Movement;
using SeltaVel.Ftd.Persistence.Inits;
using Assets.Scripts;
using SeltaVel.Ftd.Planets;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Common.Colliders;
using SeltaVel.Effects.Pools.Lasers;
using SeltaVel.Effects.Pools.Splashes;
using SeltaVel.Core.Pooling;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.PlayerProfiles;
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ftd.Game.PositionAdjustment;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Effects.Pools.Trails;

namespace SeltaVel.Ftd.Modes.CustomBattleMode
{
	public class CustomBattleModeState
	{
		public CustomBattleSettings Settings;

		/// <summary>
		/// Seconds since StartTime, written by the progression each physics step.
		/// </summary>
		public float BatteTime;

		public float StartTime { get; private set; }

		public bool IsRunning = false;

		public bool InSetup = false;

		public bool _hasFinished = false;

		/// <summary>
		/// Stays -1 until HasSomeoneWon finds a victor.
		/// </summary>
		public int WinningTeamIndex = -1;

		public List<CustomBattleTeam> Teams;

		public PlayerSetupBase Player;

		private cCameraControl _cameraControl;

		public CustomBattleModeState()
		{
			Teams = new List<CustomBattleTeam>();
		}

		/// <summary>
		/// Order matters: factions must exist before spawning, since each construct is created
		/// under its team's faction id, and vehicles must exist before DoResources fills their
		/// material stores.
		/// </summary>
		public void Start()
		{
			// clear any mess
			Reset();

			// build new stuff
			InitTeams();
			SetMainframePosition();
			SpawnAll(Vector3.zero, Quaternion.identity);
			DoResources();

			//This must come after spawna
			StartTime = GameTimer.Instance.GameTime;

			// The battle begins paused once everything is spawned.
			Pause();

			SetDespawnRules();
			SetOtherSettings();
			
			_hasFinished = false;
			InSetup = false;
			IsRunning = true;
		}

		/// <summary>
		/// Checks first because TogglePause flips the state; calling it while already paused would
		/// resume the game.
		/// </summary>
		private void Pause()
		{
			if (!GameSpeedManager.Instance.GamePaused)
			{
				GameSpeedManager.Instance.TogglePause();
			}
		}

		public void Init()
		{
			SetMainframePosition();
		}

		public void Reset()
		{
			IsRunning = false;
			// InSetup true makes the progression draw placement boxes every frame.
			InSetup = true;
			ClearVehicles();
			ClearOtherStuff();
			RemoveTeams();
		}

		public void Update()
		{
			foreach(CustomBattleTeam team in Teams)
			{
				team.Update(this);
			}
		}

		
		/// <summary>
		/// Removes the head of the list each pass instead of enumerating it, so forces can leave
		/// the list as they are deleted; the loop ends when forces is empty.
		/// </summary>
		private void ClearVehicles()
		{
			ForceManager instance = ForceManager.Instance;
			while (instance.forces.Any())
			{
				Force force = instance.forces[0];
				instance.DeleteForce(force);
			}
		}

		/// <summary>
		/// Resets the projectile, effect, debris, collider and sound pools so nothing from the
		/// previous battle stays in the scene.
		/// </summary>
		private void ClearOtherStuff()
		{
			new GameEvents().__ClearBattleEffects();

			SimplePooler.GetPool<FragmentPool>().Reset();
			Pooler.GetPool<TrailPool>().Reset();
			Pooler.GetPool<AdvSoundManager>().Reset();
			Pooler.GetPool<AdvProjectilePool>().Reset();
			Pooler.GetPool<CramProjectilePool>().Reset();
			Pooler.GetPool<DamagePool>().Reset();
			Pooler.GetPool<DebrisPool>().Reset();
			Pooler.GetPool<DynamicColliderPool>().Reset();
			Pooler.GetPool<LaserPulsePool>().Reset();
			Pooler.GetPool<ProjectilePool>().Reset();
			Pooler.GetPool<SingleBlockDamagePool>().Reset();
			Pooler.GetPool<SplashPool>().Reset();
		}

		public void SpawnPlayer()
		{
			// Default spawn puts the player 500 units below the origin.
			SpawnPlayer(-500 * Vector3.up);
		}

		public void SpawnPlayer(Vector3 position)
		{
			Player = StaticPlayers.SpawnPlayer();
			Player.GlobalPosition.Position = position;
			_cameraControl = Player.gameObject.GetComponent<cMovement>().GetCameraControlInterface<cCameraControl>();
			_cameraControl.DetachCameraCompletely();

			// so no one forcefield etc.
			CameraManager.me.TransformToMove.position = 20 * Vector3.up;
		}

		/// <summary>
		/// Moves the main frame to the board section named in Settings, saving the camera
		/// transform's position beforehand and restoring it afterwards so the view stays put.
		/// </summary>
		public void SetMainframePosition()
		{
			Vector3 vector3_1 = CameraManager.me.TransformToMove.position;
			Vector3d vector3d = StaticCoordTransforms.BoardSectionToUniversalPosition(Settings.BoardSectionEast - 0.5f, Settings.BoardSectionNorth - 0.5f);
			PlanetList.MainFrame.MoveFrame(new UniversalTransform(vector3d, Quaternion.identity));
			if (Player != null) Player.GlobalPosition.Position = -500 * Vector3.up;
			CameraManager.me.TransformToMove.position = vector3_1;
		}

		private void SpawnAll(Vector3 globalPosition, Quaternion globalRotation)
		{
			Settings.SetBlueprintGlobalPositions();
			foreach (CustomBattleTeam team in Teams)
			{
				foreach (CustomBattleBlueprint blueprint in team.Setup.Blueprints)
				{
					SpawnBlueprint(blueprint, blueprint.GLobalPosition, blueprint.GLobalRotation, team);
				}
			}
		}

		/// <summary>
		/// The blueprint position is frame-relative and is converted to universal coordinates for
		/// spawning under the team's faction. Each drone that loads with the construct becomes its
		/// own vehicle in the same team, so drones count toward the team's block total and
		/// survival.
		/// </summary>
		private void SpawnBlueprint(CustomBattleBlueprint blueprint, Vector3 position, Quaternion rotation, CustomBattleTeam team)
		{
			var initialiser = new BlueprintInitialisation();

			var main = initialiser.Run(new BlueprintPositioning(PlanetList.MainFrame.FramePositionToUniversalPosition(position), rotation),
				new Blueprint2Construct(blueprint.Blueprint, SpawnInstructions.IgnoreDamage | SpawnInstructions.PrepareForAction) { AssignNameToForce = true },
				team.Faction.Id);

			CustomBattleVehicle vehicle = new CustomBattleVehicle(main, team);
			team.AddVehicle(vehicle);

			foreach (var drone in main.Drones.MyJustLoadedDrones)
			{
				vehicle = new CustomBattleVehicle(drone, team);
				team.AddVehicle(vehicle);
			}
		}

		/// <summary>
		/// One faction per setup team, named and coloured from the setup and registered with the
		/// planet. The team flagged IsPlayerTeam becomes GAME_STATE.MyTeam; if several are flagged,
		/// the last one wins.
		/// </summary>
		private void InitTeams()
		{
			for (int i = 0; i < Settings.Teams.Count; ++i)
			{
				CustomBattleTeam battleTeam = new CustomBattleTeam(Settings.Teams[i]);
				Color teamColor = UnityEngine.Random.ColorHSV();
				battleTeam.Faction = new FactionSpecificationFaction()
				{
					AbreviatedName = Settings.Teams[i].Name,
					Name = Settings.Teams[i].Name,
					FleetColors = Settings.Teams[i].FleetColors,
					OverridenFleetColors = Settings.Teams[i].FleetColors
				};
				Planet.i.AddNewFactionSpecification(battleTeam.Faction);
				Teams.Add(battleTeam);
				if (Settings.Teams[i].IsPlayerTeam)
				{
					GAME_STATE.MyTeam = battleTeam.Faction.Id;
					if (Player != null) Player.team = GAME_STATE.MyTeam;
				}
			}
		}

		/// <summary>
		/// Splits each team's budget (MaterialsPerTeam when SymmetricMaterial, else the team's own)
		/// over its vehicles in ascending order of capacity, each getting an equal share of what
		/// remains, capped at its maximum. E.g. 1000 over caps 100, 500, 800: 333 exceeds 100 so it
		/// gets 100, then 900/2 = 450, then 450/1 = 450, leaving 0. Filling small caps first passes
		/// their surplus on to larger vehicles.
		/// </summary>
		private void DoResources()
		{
			foreach (CustomBattleTeam team in Teams)
			{
				float materialRemaining = Settings.SymmetricMaterial ? Settings.MaterialsPerTeam : team.Setup.StartingMaterial;
				// Zeroed first so the store ends up holding only the leftover set below.
				team.Faction.InstanceOfFaction.ResourceStore.SetResources(0);
				var sorted = team.Vehicles.ToList();
				sorted.Sort((v1, v2) =>
				{
					float one = v1.Construct.GetForce().Material.Maximum;
					float two = v2.Construct.GetForce().Material.Maximum;
					return (one == two ? 0 : (one < two ? -1 : 1));
				});
				float total = materialRemaining;
				for (int i = 0; i < sorted.Count; i++)
				{
					IResourcePacket materialCap = sorted[i].Construct.GetForce().Material;
					float allocation = total / (sorted.Count - i);
					if (allocation > materialCap.Maximum)
					{
						materialCap.SetQuantity(materialCap.Maximum);
						total -= materialCap.Maximum;
					}
					else
					{
						materialCap.SetQuantity(allocation);
						total -= allocation;
					}
				}
				team.Faction.InstanceOfFaction.ResourceStore.SetResources(total);
			}
		}

		/// <summary>
		/// Detaches the player from the team before its faction is removed.
		/// </summary>
		private void RemoveTeams()
		{
			if (Player != null) Player.team = ObjectId.NoLinkage;
			foreach (CustomBattleTeam team in Teams)
			{
				FactionSpecifications.i.RemoveFaction(team.Faction);
			}
			Teams.Clear();
		}
		
		/// <summary>
		/// Switches constructable clean-up to All and copies each rule's on/off flag and threshold
		/// into the instance's clean-up settings.
		/// </summary>
		private void SetDespawnRules()
		{
			CustomBattleRules rules = Settings.Rules;
			ConstructableCleanUpSettings cleanupSettings = InstanceSpecification.i.Header.CommonSettings.ConstructableCleanUpSettings;
			InstanceSpecification.i.Header.CommonSettings.ConstructableCleanUp = ConstructableCleanUp.All;
			cleanupSettings.TooDamaged = rules.TooDamaged.Enabled;
			cleanupSettings.TooDamagedHealthFraction = rules.TooDamaged.Value;
			cleanupSettings.BelowAndSinking = rules.DamagedAndSinking.Enabled;
			cleanupSettings.BelowAndSinkingHealthFraction = rules.DamagedAndSinking.Value;
			cleanupSettings.SustainedByRepairs = rules.SustainedByRepairs.Enabled;
			cleanupSettings.SustainedByRepairsTime = rules.SustainedByRepairs.Value;
		}

		private void SetOtherSettings()
		{
			var settings = InstanceSpecification.i.Header.CommonSettings;
			settings.EnemyBlockDestroyedResourceDrop = Settings.ResourceDrop;
		}

		/// <summary>
		/// The guard matters because FixedUpdate keeps calling this every step after a win; without
		/// it, a player who unpaused to view the result would be paused again at once.
		/// </summary>
		public void BattleFinished()
		{
			if (!_hasFinished)
			{
				_hasFinished = true;
				Pause();
			}
		}

		public bool HasSomeoneWon(out CustomBattleTeam victor)
		{
			// A victor is found only when exactly one team is not disqualified. None left or two
			// or more left both give false, and leave WinningTeamIndex as it was.
			victor = null;
			int victorIndex = -1;

			for (int i = 0; i < Teams.Count; i++)
			{
				CustomBattleTeam team = Teams[i];
				if (!team.Disqualified)
				{
					if (victor != null)
					{
						victor = null;
						break;
					}
					victor = team;
					victorIndex = i;
				}
			}

			if (victor == null) return false;

			WinningTeamIndex = victorIndex;
			return true;
		}
	}
}
