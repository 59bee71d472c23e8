using System;
using UnityEngine;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Core.Returns;
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Blocks.MissileComponents;


namespace SeltaVel.Ftd.Missiles.Components
{
	/// <summary>
	/// Guidance that steers toward the launchpad mainframe's aimpoint, with the module's error
	/// added on top. It costs processing power on the firing vehicle.
	/// </summary>
	public class MissileRemoteGuidance : MissileWirelessGuidanceComponent, ISeeker
	{
		public static ILocFile _locFile = Loc.GetFile("Missile_RemoteGuidance");


		public new const enumMissileComponentType ComponentType = enumMissileComponentType.RemoteGuidance;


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
				return _locFile.Get("SpecialName", "Remote guidance", true);
			}
		}


		public override string Description
		{
			get
			{
				return _locFile.Get("SpecialDescription", "The remote remote guidance module uses general purpose processing power and follows the aimpoint of the mainframe controlling the missile's launchpad.\n If the player has the missile's slot selected it will follow the player's aimpoint.", true);
			}
		}


		protected override string MeshPath
		{
			get
			{
				return "R_Missiles/missile lua receiver";
			}
		}


		public override float HealthModifier
		{
			get
			{
				return 0.1f;
			}
		}


		public override float AmmoCostModifier
		{
			get
			{
				return 2f;
			}
		}


		public MissileRemoteGuidance(MissileSize size, UIParameterBag bag) : base(size, bag)
		{
			// The processing cost grows sixfold each time the scale doubles. A scale of 1 gives
			// the base cost, and a scale of 0.5 a sixth of it.
			base.GPPUsed = MissileConstants.BaseRemoteGPP * Mathf.Pow(6f, Mathf.Log(2f * Size.Scale, 2f) - 1f);
		}


		protected override void AffectMissileFlowDown()
		{
			base.AffectMissileFlowDown();
			// The target position is read live through PositionReturnAimPoint, so it follows the
			// aimpoint as it moves.
			this._target = new MissileTarget(_locFile.Get("Target_RemoteControlCoords", "Remote control coordinates", true), new PositionReturnAimPoint(this.Missile.MissileNode, this), MissileTargetPriority.SeekerProvided);
			// This must be registered before the count check below, so the new missile is counted
			// among those in the air.
			this.Missile.LaunchPad.RemotesInAir.Add(this);
			// When more remotes are in flight than there are tubes, the oldest one, at index 0, is
			// removed and detonated, which caps the live count at the tube count.
			if (this.SelfDestructOnRefires && this.Missile.LaunchPad.RemotesInAir.Count > this.Missile.LaunchPad.MissileTubes.Count)
			{
				MissileWirelessGuidanceComponent missileWirelessGuidanceComponent = this.Missile.LaunchPad.RemotesInAir[0];
				this.Missile.LaunchPad.RemotesInAir.RemoveAt(0);
				missileWirelessGuidanceComponent.Missile.ExplosionHandler.ExplodeNow();
			}
		}


		public void Run()
		{
			// An invalid target leaves the current target alone instead of pushing one that has
			// gone stale.
			if (this._target.IsValid())
			{
				this.Missile.TargetManager.SetTarget(this._target, MissileTargetPriorityUse.ApplyIfHigherOrSamePriority);
			}
		}


		private MissileTarget _target;
	}
}
