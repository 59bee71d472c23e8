/*
 * Wraps one spawned construct for the battle, tracking its team, penalty points and
 * disqualification. Exists holds only while the construct reference is set, the construct exists
 * and it is not dead; the fraction, material, position and velocity getters return zero otherwise.
 * Disqualify plays an explosion effect, destroys the construct and drops the reference, after
 * which the vehicle stays disqualified.
 */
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
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Effects.Pools.Trails;

namespace SeltaVel.Ftd.Modes.CustomBattleMode
{
	public class CustomBattleVehicle : IDisqualifiable
	{
		public MainConstruct Construct { get; set; }


		/// <summary>
		/// Copied from the force at construction so the name is still available after the construct
		/// is gone.
		/// </summary>
		private string _name;

		private bool _disqualified;

		public float PenaltyPoints { get; set; }

		public CustomBattleTeam Team { get; set; }

		public string Name => _name;

		/// <summary>
		/// A vehicle that no longer exists counts as disqualified even if Disqualify was never
		/// called.
		/// </summary>
		public bool Disqualified => !Exists || _disqualified;
		
		public CustomBattleVehicle(MainConstruct construct, CustomBattleTeam team)
		{
			Team = team;
			Construct = construct;
			PenaltyPoints = 0;
			_disqualified = false;
			_name = construct.GetForce().Name;
		}

		public void Disqualify(CustomBattleModeState state)
		{
			// The effect is placed at the construct's position, so this has to run before the
			// construct is destroyed and the reference cleared.
			GameObject.Instantiate(Resources.Load("Detonator-MushroomCloud") as GameObject, Construct.GlobalPosition.Position, Quaternion.identity);
			Construct.DestroyCompletely(DestroyReason.Wiped, true);
			_disqualified = true;
			// Clearing the reference makes Exists false from here on.
			Construct = null;
		}

		public void Update(CustomBattleModeState state)
		{
			if(!Exists)
			{
			}
		}

		public float GetAliveFraction()
		{
			if(Exists)
			{
				return Construct.AllBasics.GetFractionAliveBlocksIncludingSubConstructables();
			}
			else
			{
				return 0;
			}
		}

		public float GetMaterials()
		{
			if(Exists)
			{
				return Construct.GetForce().Material.fQuantity;
			}
			else
			{
				return 0;
			}
		}

		public Vector3 Position => Exists ? Construct.CentreOfMass : Vector3.zero;
		
		public Vector3 Velocity => Exists ? Construct.Velocity : Vector3.zero;

		public bool Exists => (Construct != null) && Construct.Exists && (Construct.State != enumConstructableState.dead);
	}
}
