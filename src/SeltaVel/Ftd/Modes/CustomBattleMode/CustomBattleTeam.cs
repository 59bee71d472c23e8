/*
 * Groups the vehicles spawned for one setup team under the team's faction and derives team-level
 * figures from them. TotalBLocks grows as vehicles are added and serves as the fixed baseline for
 * the alive fraction. Only vehicles that still exist count toward alive blocks, materials and
 * per-step updates, and the team is disqualified once none of its vehicles is left in play.
 */
using System.Collections.Generic;
using SeltaVel.ScriptableObjects;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Help;
using SeltaVel.Core.Drawing;
using SeltaVel.Ui.CustomBattleMode;
using SeltaVel.Core.Geometry;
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
using System.Collections;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Effects.Pools.Trails;

namespace SeltaVel.Ftd.Modes.CustomBattleMode
{
	public class CustomBattleTeam : IDisqualifiable
	{
		public FactionSpecificationFaction Faction { get; set; }

		public CustomBattleSetupTeam Setup { get; private set; }

		public IReadOnlyList<CustomBattleVehicle> Vehicles => _vehicles;
		public List<CustomBattleVehicle> _vehicles { get; set; }
		/// <summary>
		/// FindAll builds a new list on each access, so callers can change vehicle state while
		/// iterating over it.
		/// </summary>
		public IEnumerable<CustomBattleVehicle> ExistingVehicles => _vehicles.FindAll(v => v.Exists);

		public float PenaltyPoints { get; set; }

		/// <summary>
		/// Blocks of all vehicles as spawned, sub-constructs included; only ever added to.
		/// </summary>
		public float TotalBLocks { get; private set; }

		public CustomBattleTeam(CustomBattleSetupTeam setup)
		{
			Setup = setup;
			_vehicles = new List<CustomBattleVehicle>();
			PenaltyPoints = 0;
		}

		public void Disqualify(CustomBattleModeState state)
		{
			foreach(CustomBattleVehicle vehicle in ExistingVehicles)
			{
				vehicle.Disqualify(state);
			}
		}

		public void AddVehicle(CustomBattleVehicle vehicle)
		{
			_vehicles.Add(vehicle);
			TotalBLocks += vehicle.Construct.AllBasics.GetNumberBlocksIncludingSubConstructables();
		}

		public float GetAliveFraction()
		{
			float totalAlive = 0;
			foreach(CustomBattleVehicle vehicle in ExistingVehicles)
			{
				totalAlive += vehicle.Construct.AllBasics.GetNumberAliveBlocksIncludingSubConstructables();
			}
			// Alive blocks of existing vehicles over the spawn-time total: vehicles of 300 and 200
			// blocks, with the first gone and 150 of the second alive, give 150 / 500 = 0.3.
			return totalAlive / TotalBLocks;
		}

		public float GetMaterials(CustomBattleSettings settings)
		{
			// The faction store (material left over from the spawn allocation) plus the material
			// held by each existing vehicle's force.
			float totalMaterials = Faction.InstanceOfFaction.ResourceStore.iMaterial.fQuantity;
			foreach(CustomBattleVehicle vehicle in ExistingVehicles)
			{
				totalMaterials += vehicle.Construct.GetForce().Material.fQuantity;
			}
			return totalMaterials;
		}

		public void Update(CustomBattleModeState state)
		{
			foreach(CustomBattleVehicle vehicle in ExistingVehicles)
			{
				vehicle.Update(state);
			}
		}

		/// <summary>
		/// TrueForAll is true on an empty list, so a team without vehicles counts as disqualified.
		/// </summary>
		public bool Disqualified => _vehicles.TrueForAll(v => !v.Exists || v.Disqualified);
	}
}
