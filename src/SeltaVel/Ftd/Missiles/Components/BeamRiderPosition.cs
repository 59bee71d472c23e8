/*
 * Steers a missile along a friendly laser beam by turning the missile's position into a point on
 * that beam. Position and Valid each call SelectLaser first, and the ticker lets SelectLaser
 * rescan the laser list at most once per 0.1 s of game time. Between rescans the last chosen laser
 * is kept. Position then asks MoveAToB.NextPointOnLine for a point, passing the beam origin, a
 * rotation built from the beam direction, the missile position and 100. With no laser chosen,
 * Position returns the zero vector and Valid returns false.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SeltaVel.Core.Help;
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.Widgets;
using SeltaVel.Blocks.MissileComponents;


namespace SeltaVel.Ftd.Missiles.Components
{
	public class BeamRiderPosition : PositionReturnAbstract
	{
		public BeamRiderPosition(List<MissileBlockLaser> lasers, ThreadedGameObject ourTransform)
		{
			this._lasers = lasers;
			this._ourTransform = ourTransform;
			// Queuing a one-shot means the first CheckAndReset already passes, so the first query
			// picks a laser without waiting a full interval.
			this._ticker.QueueOneShot();
		}


		private void SelectLaser()
		{
			if (this._ticker.CheckAndReset())
			{
				Vector3 ourPosition = this._ourTransform.SafePosition;
				// FirstOrDefault takes the first laser in list order that passes every test, or
				// null if none does. A missile 45 degrees off the beam axis, seen from the laser,
				// passes; one at 70 degrees does not.
				MissileBlockLaser chosenLaser = this._lasers.FirstOrDefault((MissileBlockLaser t) => t.IsAlive && t.Data.Encoding != LaserEncoding.Off && t.BeamLength >= 10f && Vector3.Angle(t.LaserPointingDirection, ourPosition - t.GameWorldPosition) < 60f);
				this._chosenLaser = chosenLaser;
			}
		}


		public override Vector3 Position
		{
			get
			{
				this.SelectLaser();
				if(this._chosenLaser != null)
					return MoveAToB.NextPointOnLine(this._chosenLaser.GameWorldPosition, Quaternion.LookRotation(this._chosenLaser.LaserPointingDirection), this._ourTransform.SafePosition, 100f);
				else
					return Vector3.zero;
			}
		}


		public override bool Valid
		{
			get
			{
				// After CleanUp, _ourTransform is null, so Valid returns false here before
				// SelectLaser can touch the cleared laser list.
				if (this._ourTransform == null)
				{
					return false;
				}
				this.SelectLaser();
				return !(this._chosenLaser == null);
			}
		}


		public override void CleanUp()
		{
			this._lasers = null;
			this._ourTransform = null;
			this._chosenLaser = null;
		}


		private List<MissileBlockLaser> _lasers;


		private ThreadedGameObject _ourTransform;


		private MissileBlockLaser _chosenLaser;


		private readonly ITicker _ticker = new Ticker_GameTime(0.1f);
	}
}
