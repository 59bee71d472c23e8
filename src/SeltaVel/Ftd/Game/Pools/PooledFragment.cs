/*
 * A pooled fragment that flies ballistically under gravity and hits through its own casting
 * system, with no payload, trail or network messages. The constructor sets the frame, impact state
 * and casting system once; ActivateHere resets them for each fragment, and Deactivate ends the
 * activation by bumping the lifecycle iteration. Run, guarded by a join latch, retires the
 * fragment once TimeOfFiring.Since passes LifeTime (default 1) or kinetic damage falls to 1 or
 * below, and otherwise steps it.
 */
using SeltaVel.Core.Logger;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Ftd.Game.Pools.SpecialExplosionEffects;
using SeltaVel.GridCasts;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Pools
{
	public class PooledFragment : ThreadedPosition, I_QualificationTrackedDamagingObject, ISimplePooled, IBasePooled, IProjectileAlive
	{
		public bool InteractWithMissiles { get; set; }

		public ISimplePool Pool { get; set; }

		public int IndexInPool { get; set; }

		public override void OnFrameShift()
		{
			base.OnFrameShift();
		}

		public bool IsActive { get; private set; }

		public LifeCycleTracker LifeCycleTracker { get; private set; }

		public float LifeTime { get; set; } = 1f;

		public GameTime TimeOfFiring { get; protected set; } = new GameTime();

		public PooledFragment()
		{
			this.LifeCycleTracker = new LifeCycleTracker(this);
			// Places the fragment in the main frame at the origin, rotation identity, until
			// ActivateHere sets a real position.
			base.SetFrame(new PermanentGlobalPosition(PlanetList.MainFrame, Vector3d.Zero, Quaternion.identity));
			this.PState = new ProjectileImpactState(0f, 0f, Vector3.zero, null);
			this.Casting = new ProjectileCastingSystem();
			this.Casting.DamageSystem = new ProjectileDamage();
		}

		[ExtraThread("Can be done on extra thread- to support shells exploding on an extra thread.")]
		public void ActivateHere(Vector3 position, Vector3 velocityVector, float kineticDamage, float armourPiercing, IDamageLogger gunner)
		{
			if (this.IsActive)
			{
				this.Deactivate();
			}
			this.PState.Reset(kineticDamage, armourPiercing, velocityVector, gunner);
			this.Casting.Reset();
			base.AnyThreadPositionSet(position);
			base.AnyThreadRotationSet(velocityVector.LookRotation());
			this.IsActive = true;
			this.TimeOfFiring.Now();
		}

		[ExtraThread("Needs to be done on extra thread so ERA can kill frgments while fragments are being processed by a secondary thread.")]
		public void Deactivate()
		{
			if (this.IsActive)
			{
				this.LifeCycleTracker.IncrementIteration();
				this.IsActive = false;
			}
		}

		public void Run()
		{
			if (this._latch.NotJoinedThenJoin())
			{
				try
				{
					if (this.TimeOfFiring.Since > this.LifeTime || this.PState.KineticDamage <= 1f)
					{
						this.Deactivate();
					}
					// IsActive is read again after the age check, so a fragment retired this tick
					// does not move.
					if (this.IsActive)
					{
						this.MoveProjectile();
					}
				}
				finally
				{
					this._latch.Finished();
				}
			}
		}

		/// <summary>
		/// Unlike the CRAM shell, gravity here has no cap, there is no guidance, and the cast runs
		/// on every machine; the fragment and its end position go to CastMe.
		/// </summary>
		public void MoveProjectile()
		{
			Vector3 position = base.Position;
			Vector3 gravityForAltitude = StaticPhysics.GetGravityForAltitude(position.y);
			float fixedDeltaTimeCache = GameTimer.Instance.FixedDeltaTimeCache;
			this.PState.VelocityVector += gravityForAltitude * fixedDeltaTimeCache;
			Vector3 step = this.PState.VelocityVector * fixedDeltaTimeCache;
			Vector3 endPosition = position + step;
			float stepLength = step.magnitude;
			if (stepLength <= 0f)
			{
				this.Deactivate();
				return;
			}
			Vector3 dir = step / stepLength;
			// Copied on every step, so changing InteractWithMissiles between activations takes
			// effect on the next cast.
			this.Casting.InteractWithMissilesAndCrams = this.InteractWithMissiles;
			ProjectileUpdateType projectileUpdateType = this.Casting.CastMe(this.PState, this, endPosition, position, dir, stepLength, this.PState.VelocityVector);
			if (projectileUpdateType == ProjectileUpdateType.Deactivate)
			{
				this.Deactivate();
			}
		}

		/// <summary>
		/// Explicit interface member that exposes the thread position to damage qualification
		/// tracking.
		/// </summary>
		Vector3 I_QualificationTrackedDamagingObject.Position
		{
			get
			{
				return base.Position;
			}
		}

		public IProjectileCastingSystem Casting;

		public ProjectileImpactState PState = null;

		private readonly JoinedLatchPrecise _latch = new JoinedLatchPrecise();
	}
}
