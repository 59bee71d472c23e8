/*
 * A seeker component that makes the missile follow a laser beam. AffectMissileFlowDown builds a
 * BeamRiderPosition from the missile node's lasers and wraps it in a MissileTarget with LaserPoint
 * priority and a ZeroVelocityMeasurement. Run relies on that setup, because it dereferences
 * _positioner. While a beam is found, Run offers the beam target to the TargetManager; otherwise
 * it sets a default manoeuvre target labelled as having no beam.
 */
using UnityEngine;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Core.Help;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Widgets;
using SeltaVel.Blocks.MissileComponents;
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Ftd.Missiles.Ui;


namespace SeltaVel.Ftd.Missiles.Components
{
	public class MissileBeamRider : MissileComponent, ISeeker
	{
		public static ILocFile _locFile = Loc.GetFile("Missile_BeamRider");


		public new const enumMissileComponentType ComponentType = enumMissileComponentType.BeamRider;


		public override enumMissileComponentCategory Category
		{
			get
			{
				return enumMissileComponentCategory.FuelAndControl;
			}
		}


		public override string Name
		{
			get
			{
				return _locFile.Get("SpecialName", "Laser beam-rider", true);
			}
		}


		public override string Description
		{
			get
			{
				return _locFile.Get("SpecialDescription", "This backwards facing laser receiver will follow the beam of the \"Missile Laser\" block that is connected to it's laser system. Useful for engaging fast air targets as the laser does not have to be pointed at the target until the terminal stages. The beam needs to be within 30 degrees of the missile or the missile cannot see the beam at all!", true);
			}
		}


		protected override string MeshPath
		{
			get
			{
				return "R_Missiles/missile beam rider";
			}
		}


		public MissileBeamRider(MissileSize size, UIParameterBag bag) : base(size, bag)
		{
		}


		protected override void AffectMissileFlowDown()
		{
			base.AffectMissileFlowDown();
			// The missile itself is passed as the ThreadedGameObject whose position is tested
			// against each laser's beam.
			this._positioner = new BeamRiderPosition(this.Missile.MissileNode.lasers, this.Missile);
			this._target = new MissileTarget(_locFile.Get("Target_RidingBeam", "Riding laser beam", true), this._positioner, MissileTargetPriority.LaserPoint)
			{
				VelocityMeasurement = new ZeroVelocityMeasurement()
			};
		}


		public void Run()
		{
			// Valid runs the laser selection (rescanning at most every 0.1 s), so this check also
			// refreshes which beam is followed.
			if (this._positioner.Valid)
			{
				this.Missile.TargetManager.SetTarget(this._target, MissileTargetPriorityUse.ApplyIfHigherOrSamePriority);
				return;
			}
			// The fallback uses DefaultManeuver priority, under the same apply-if-higher-or-same
			// rule as the beam target.
			this.Missile.TargetManager.SetDefaultTarget(_locFile.Get("Target_NoBeamFound", "No beam found to ride", true), MissileTargetPriority.DefaultManeuver, MissileTargetPriorityUse.ApplyIfHigherOrSamePriority);
		}


		private BeamRiderPosition _positioner;


		private MissileTarget _target;
	}
}
