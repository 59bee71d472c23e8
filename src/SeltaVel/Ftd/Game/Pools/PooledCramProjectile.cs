/*
 * A CRAM shell that lives in a pool and is reused from shot to shot. StartFlowDown builds the
 * mesh, impact state and casting system once. ActivateHere resets them for each shot, and
 * Deactivate retires the shell by bumping its lifecycle iteration and hiding the object on the
 * main thread. Each tick, Run (guarded by a join latch) moves the shell under gravity with
 * optional guidance, handles water skims and ground hits, and retires it on age or spent kinetic
 * damage. On non-clients the casting system resolves hits and calls PenetrationDepthIsNow and
 * InertialFuse, which detonate through Explode; the server queues state updates that clients only
 * mirror.
 */
using System;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.Units;
using SeltaVel.Core.Widgets;
using SeltaVel.Effects.Pools.Impacts;
using SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Ftd.Game.Pools.SpecialExplosionEffects;
using SeltaVel.GridCasts;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Common.Planets;

namespace SeltaVel.Ftd.Game.Pools
{
	public class PooledCramProjectile : Projectile, I_QualificationTrackedDamagingObject, IPooled, IBasePooled
	{
		/// <summary>
		/// After the base class shifts the frame, the trail's stored line is cleared; TrailWrapper
		/// is checked for null before use.
		/// </summary>
		public override void OnFrameShift()
		{
			base.OnFrameShift();
			SeltaVel.Effects.Regulation.Trails.ITrailWrapper trailWrapper = this.TrailWrapper;
			if (trailWrapper != null)
			{
				trailWrapper.ClearLine();
			}
		}

		public override enumProjectileType ProjectileType
		{
			get
			{
				return enumProjectileType.cram;
			}
		}

		/// <summary>
		/// Read live from the impact state, so guidance, water skims and client updates that
		/// overwrite VelocityVector show here at once.
		/// </summary>
		public override Vector3 Velocity
		{
			get
			{
				return this._pState.VelocityVector;
			}
		}

		public IPool Pool { get; set; }

		public int IndexInPool { get; set; }

		public float LifeTime { get; set; }

		public LifeCycleTracker LifeCycleTracker { get; private set; }

		/// <summary>
		/// One-time setup: the shell starts inactive and hidden, and the impact state and casting
		/// system created here are only reset by later activations. The penetration and inertial
		/// fuse callbacks are bound to this instance, so the casting system decides when
		/// PenetrationDepthIsNow and InertialFuse run during a cast.
		/// </summary>
		protected override void StartFlowDown()
		{
			this.IsActive = false;
			this.MF = base.gameObject.GetComponent<MeshFilter>();
			base.gameObject.SetActive(false);
			this.LifeCycleTracker = new LifeCycleTracker(this);
			this.MF.mesh = R_Projectiles.meshCannonShell.Get().GetMesh();
			this._pState = new ProjectileImpactState(0f, 0f, Vector3.forward, null);
			this._casting = new ProjectileCastingSystem
			{
				DamageSystem = new ProjectileDamage
				{
					fnPenDepth = new Func<Length, GridCastHit, bool, bool, bool>(this.PenetrationDepthIsNow)
				},
				fnInertialFusing = new Func<Func<Vector3>, Vector3, Vector3, GridCastHit, bool>(this.InertialFuse)
			};
		}

		/// <summary>
		/// An already active shell is deactivated first, which bumps its lifecycle iteration before
		/// reuse. Length is 0.6 × diameter, and the transform is scaled to (diameter, diameter,
		/// length). Detection range and interceptor damage taken both follow the diameter, the
		/// latter interpolated between the gauge limits and clamped. The water interaction count is
		/// 350 × diameter truncated, so a 0.1 diameter gives 35. The trail restarts white, 1.2 ×
		/// diameter wide, narrowing to a fifth of the diameter.
		/// </summary>
		public void ActivateHere(Vector3 position, Vector3 velocityVector, float kineticDamage, float armourPiercing, float diameter, float health)
		{
			if (this.IsActive)
			{
				this.Deactivate(false);
			}
			this._maxHealth = health;
			this.Health = health;
			this.Length = 0.6f * diameter;
			this.Diameter = diameter;
			this.ActiveDetectionRange = CramConstants.DetectionRange(this.Diameter);
			this.InterceptorDamageTaken = Interp.TwoPointsClamped(CramConstants.MinGauge, CramConstants.MaxGauge, CramConstants.MinInterceptorDamageTaken, CramConstants.MaxInterceptorDamageTaken, this.Diameter);
			this._pState.Reset(kineticDamage, armourPiercing, velocityVector, null);
			this._casting.Reset();
			this.MainThreadPosition = position;
			this.MainThreadRotation = Quaternion.LookRotation(velocityVector);
			this.IsActive = true;
			this.TimeOfFiring.Now();
			base.gameObject.SetActive(true);
			// RunInternal compares this limit against FlightTime to retire old shells.
			this.LifeTime = 40f;
			base.transform.localScale = new Vector3(diameter, diameter, this.Length);
			this.WaterInteraction.Reset(0.5f, (int)(350f * diameter));
			this.TrailWrapper.Time = 1f;
			this.TrailWrapper.Color = Color.white;
			this.TrailWrapper.ClearLine();
			this.TrailWrapper.StartWidth = diameter * 1.2f;
			this.TrailWrapper.EndWidth = diameter / 5f;
		}

		/// <summary>
		/// On a connected client this does nothing unless serverToClient is true, so clients retire
		/// shells only on the server's word. Hiding the GameObject is deferred to the main thread
		/// through SetInactiveFromMainThread.
		/// </summary>
		public void Deactivate(bool serverToClient)
		{
			if (Net.NetworkType != NetworkType.clientConnectedToServer || serverToClient)
			{
				this.LifeCycleTracker.IncrementIteration();
				this.IsActive = false;
				this.LifeTime = 40f;
				GameEvents.Callbacks.DispatchToMainThread(new Action(this.SetInactiveFromMainThread));
			}
		}

		/// <summary>
		/// If the shell was reactivated between Deactivate and this dispatch, it is left alone. A
		/// server first tells clients to deactivate the same pool index in the Cram pool.
		/// </summary>
		private void SetInactiveFromMainThread()
		{
			if (this.IsActive)
			{
				return;
			}
			if (Net.IsServer)
			{
				InstantComs.GetSingleton().SendRpc(new RpcRequest(delegate(NetworkView n)
				{
					SeltaVel.Ftd.Multiplayer.NetworkCommunication.ServerOutgoingRpcs.DeactivateProjectile(n, this.IndexInPool, ProjectilePoolType.Cram);
				}));
			}
			base.gameObject.SetActive(false);
		}

		/// <summary>
		/// Client-side trail styling; the colour arrives as a Vector3 and is converted to a Color.
		/// </summary>
		public void Client_CustomCannon(float trailTime, Vector3 trailColorV3)
		{
			this.TrailWrapper.Color = Colors.Vector3ToColor(trailColorV3);
			this.TrailWrapper.Time = trailTime;
		}

		/// <summary>
		/// RunInternal runs only when NotJoinedThenJoin returns true, and Finished sits in finally
		/// so the latch is released even if RunInternal throws.
		/// </summary>
		public void Run()
		{
			if (this._joinedLatch.NotJoinedThenJoin())
			{
				try
				{
					this.RunInternal();
				}
				finally
				{
					this._joinedLatch.Finished();
				}
			}
		}

		private void RunInternal()
		{
			if (!this.IsActive)
			{
				return;
			}
			// Only non-clients retire a shell here: once FlightTime passes LifeTime (40 after
			// activation) or kinetic damage drops to 1 or below.
			if (Net.NotClient && (this.FlightTime > this.LifeTime || this._pState.KineticDamage <= 1f))
			{
				this.Deactivate(false);
				return;
			}
			// Copied every tick so damage and explosions raised by the casting system are credited
			// to the current gunner.
			this._pState.Gunner = this.Gunner;
			this.MoveProjectile();
			Vector3 velocity = this._pState.VelocityVector;
			// The water check may rewrite the velocity copy. If the turn it causes exceeds the
			// inertial fuse angle and a payload goes off, the shell is retired at its current
			// position. Otherwise the skimmed velocity is kept and clients get a WaterSkim update.
			if (this.WaterInteraction.OtherStuff(base.SafePosition, ref velocity))
			{
				if (this.InertialFuse(() => base.SafePosition, this._pState.VelocityVector.normalized, velocity.normalized, null))
				{
					this.Deactivate(false);
					return;
				}
				this._pState.VelocityVector = velocity;
				this.UpdateClientsWithStateAfterCollision(ProjectileUpdateType.WaterSkim);
			}
			// Written back whether or not the water check changed it.
			this._pState.VelocityVector = velocity;
			if (Net.IsClient)
			{
				return;
			}
			// On a ground hit the shell is retired. Explode is tried first at the current position
			// and only does something if the shell carries an explosive, EMP or fragment payload.
			if (this._groundHitChecker.GroundHitCheck(base.SafePosition))
			{
				this.Explode(null, null, () => base.SafePosition, null);
				this.Deactivate(false);
			}
		}

		/// <summary>
		/// These setters fill the payload fields that Explode and GetInfo read; a zero damage or
		/// fragment count leaves that part of the payload unused.
		/// </summary>
		public void SetExplosiveStats(float damage, float radius)
		{
			this._pState.ExplosiveDamage = damage;
			this._pState.ExplosiveRadius = radius;
		}

		public void SetEmpStats(float damage)
		{
			this._pState.EmpDamage = damage;
		}

		public void SetFragmentStats(int fragmentCount, float fragDamage, float fragAngle)
		{
			this._pState.FragCount = fragmentCount;
			this._pState.FragDamage = fragDamage;
			this._pState.FragAngle = fragAngle;
		}

		public void SetArmourPiercingStats(float ap)
		{
			this._pState.ArmourPiercing = ap;
		}

		/// <summary>
		/// White marks "no custom colour yet", so the first added colour replaces it and later ones
		/// add per channel. For example, red then blue gives RGB (1, 0, 1).
		/// </summary>
		public void AddTrailColour(Color color)
		{
			Color trailColour = this.TrailWrapper.Color;
			if (trailColour != Color.white)
			{
				trailColour += color;
			}
			else
			{
				trailColour = color;
			}
			this.TrailWrapper.Color = trailColour;
		}

		/// <summary>
		/// Guidance stays off while the turn rate is zero or hitTime is not positive; RunGuidance
		/// checks both every tick.
		/// </summary>
		public void InitiateGuidance(IPositionReturn positionReturn, IVelocityReturn velocityReturn, float expectedHitTime, float maxTurnRate)
		{
			this.positionReturn = positionReturn;
			this.velocityReturn = velocityReturn;
			this.hitTime = expectedHitTime;
			this.maxCourseCorrectionDegreesPerSecond = maxTurnRate;
		}

		/// <summary>
		/// Predicts the target at position + hitTime × velocity, solves for the velocity that
		/// reaches it under gravity, then turns the current velocity toward it. The turn is capped
		/// at maxCourseCorrectionDegreesPerSecond × dt degrees, converted to radians; 90°/s at dt
		/// 0.02 allows 1.8°. A magnitude delta of 0 keeps the speed unchanged.
		/// </summary>
		private void RunGuidance(Vector3 gravityForAltitude, float dt)
		{
			if (this.maxCourseCorrectionDegreesPerSecond == 0f || this.hitTime <= 0f || !this.positionReturn.Valid || !this.velocityReturn.Valid)
			{
				return;
			}
			Vector3 currentVelocity = this._pState.VelocityVector;
			Vector3 shellPosition = base.SafePosition;
			Vector3 position = this.positionReturn.Position;
			Vector3 velocity = this.velocityReturn.Velocity;
			Vector3 interceptPosition = position + this.hitTime * velocity;
			// hitTime is replaced through the out parameter with the chosen solution's flight
			// time, then reduced by dt once the shell has been steered.
			Vector3 newVelocity = this.CalculateNewDirection(interceptPosition - shellPosition, currentVelocity, gravityForAltitude, this.hitTime, out this.hitTime);
			float alignment = Vector3.Dot(newVelocity, currentVelocity);
			// A solution 90° or more off the current heading is ignored, and the shell flies
			// unguided this tick.
			if (alignment <= 0f)
			{
				return;
			}
			float maxRadiansDelta = this.maxCourseCorrectionDegreesPerSecond * dt;
			newVelocity = Vector3.RotateTowards(currentVelocity, newVelocity, maxRadiansDelta / 180f * 3.1415927f, 0f);
			this._pState.VelocityVector = newVelocity;
			this.hitTime -= dt;
		}

		/// <summary>
		/// Finds a flight time t at the current speed s such that |d − g t²/2| = s t. Squaring
		/// gives a quadratic in u = t²: (|g|²/4)u² − (d·g + s²)u + |d|² = 0. Each positive root
		/// yields t = √u and the needed velocity (d − g t²/2)/t. When both roots qualify, the
		/// velocity closer to the current heading wins; with none, the current velocity and hit
		/// time come back unchanged.
		/// </summary>
		private Vector3 CalculateNewDirection(Vector3 relativeInterceptPosition, Vector3 currentVelocity, Vector3 gravity, float currentHitTime, out float newHitTime)
		{
			float a = gravity.sqrMagnitude / 4f;
			float b = -Vector3.Dot(relativeInterceptPosition, gravity) - currentVelocity.sqrMagnitude;
			float c = relativeInterceptPosition.sqrMagnitude;
			Vector2 roots = QuadraticEquation.GetRoots(a, b, c, float.NaN);
			Vector3 result = currentVelocity;
			newHitTime = currentHitTime;
			if (!float.IsNaN(roots.x) && roots.x > 0f)
			{
				float firstFlightTime = Mathf.Sqrt(roots.x);
				result = (relativeInterceptPosition - firstFlightTime * firstFlightTime / 2f * gravity) / firstFlightTime;
				newHitTime = firstFlightTime;
			}
			if (!float.IsNaN(roots.y) && roots.y > 0f)
			{
				float secondFlightTime = Mathf.Sqrt(roots.y);
				Vector3 secondVelocity = (relativeInterceptPosition - secondFlightTime * secondFlightTime / 2f * gravity) / secondFlightTime;
				if (Vector3.Dot(secondVelocity, currentVelocity) > Vector3.Dot(result, currentVelocity))
				{
					result = secondVelocity;
					newHitTime = secondFlightTime;
				}
			}
			return result;
		}

		public void MoveProjectile()
		{
			Vector3 safePosition = base.SafePosition;
			float fixedDeltaTimeCache = GameTimer.Instance.FixedDeltaTimeCache;
			Vector3 gravity = StaticPhysics.GetGravityForAltitude(safePosition.y);
			// Caps the vertical component at MinimumGravity. With the default 0, any upward
			// component is dropped; a MinimumGravity of −15 turns a −9.81 pull into −15.
			gravity.y = Mathf.Min(gravity.y, this.MinimumGravity);
			this._pState.VelocityVector += gravity * fixedDeltaTimeCache;
			// Guidance steers the velocity after gravity has been added, and FrameStartVelocity is
			// captured after both; Explode aims fragments along it.
			this.RunGuidance(gravity, fixedDeltaTimeCache);
			this._pState.FrameStartVelocity = this._pState.VelocityVector;
			Vector3 step = this._pState.FrameStartVelocity * fixedDeltaTimeCache;
			Vector3 newPosition = safePosition + step;
			float stepLength = step.magnitude;
			// The ground checker counts distance travelled whether or not anything is hit.
			this._groundHitChecker.DistanceSinceGroundCheck += stepLength;
			// A zero-length step would divide by zero below, so the shell is retired instead.
			if (stepLength <= 0f)
			{
				this.Deactivate(false);
				return;
			}
			Vector3 direction = step / stepLength;
			// Non-clients pass this shell and newPosition to CastMe and return, so the position
			// shift and rotation at the end of this method run only on clients.
			if (Net.NotClient)
			{
				ProjectileUpdateType projectileUpdateType = this._casting.CastMe(this._pState, this, newPosition, safePosition, direction, stepLength, this._pState.VelocityVector);
				if (projectileUpdateType == ProjectileUpdateType.Deactivate)
				{
					this.Deactivate(false);
				}
				else if (projectileUpdateType == ProjectileUpdateType.Ricochet)
				{
					this.UpdateClientsWithStateAfterCollision(projectileUpdateType);
				}
				Vector3 pos;
				// Time and altitude fuses: when fusing gives an explosion point this tick and
				// Explode actually fires a payload, the shell is retired. A shell with no payload
				// keeps flying.
				if (this._pState.Fusing.TryInterpolateExplosionPosition(base.SafePosition, this._pState.VelocityVector, this._pState.TimeSinceFirstSurface, this.TimeOfFiring.Since, out pos) && this.Explode(null, null, () => pos, null))
				{
					this.Deactivate(false);
				}
				return;
			}
			base.RequestPositionShift(newPosition, safePosition);
			base.AnyThreadRotationSet(Quaternion.LookRotation(direction, Vector3.up));
		}

		/// <summary>
		/// Server-only, and inactive shells send nothing; the queued update is keyed by pool index
		/// so clients can apply it through Client_ProjectileStateUpdate.
		/// </summary>
		public void UpdateClientsWithStateAfterCollision(ProjectileUpdateType type)
		{
			if (!Net.IsServer || !this.IsActive)
			{
				return;
			}
			this._updateCallback.Enqueue(this.IndexInPool, base.SafePosition, this._pState.VelocityVector, type, ProjectilePoolType.Cram);
		}

		/// <summary>
		/// Snaps position and velocity from the server; a ricochet also plays the crunch and a
		/// metal hit effect at that point.
		/// </summary>
		public void Client_ProjectileStateUpdate(Vector3 p, Vector3 v, ProjectileUpdateType type)
		{
			this.MainThreadPosition = p;
			this._pState.VelocityVector = v;
			this.MainThreadRotation = Quaternion.LookRotation(this._pState.VelocityVector.normalized, Vector3.up);
			if (type == ProjectileUpdateType.Ricochet)
			{
				this._pState.PlayCrunch(p);
				((HitPool)Pooler.GetPool<MetalHitPool>()).ActivateHere(p, Quaternion.identity);
			}
		}

		/// <summary>
		/// The health bar fills by Health / _maxHealth. Payload and fuse lines appear only for
		/// parts that are set; fragment damage is scaled by the angle multiplier.
		/// </summary>
		public override IToolTip GetInfo()
		{
			int pixelSize = 500;
			ProTip proTip = new ProTip();
			proTip.Add(new ProTipSegment_TitleSubTitle(PooledCramProjectile._locFile.Get("Tip_CramShell", "CRAM shell", true), PooledCramProjectile._locFile.Format("Tip_Speed", "Speed {0}m/s", new object[]
			{
				Rounding.R1(this._pState.VelocityVector.magnitude)
			})));
			proTip.Add(SeltaVel.Ui.Tips.Position.TopLeft, new ProTipSegment_BarWithTextOnIt(pixelSize, PooledCramProjectile._locFile.Format("Tip_CurrentHealth", "Current health {0} ({1} armor)", new object[]
			{
				Rounding.R0(this.Health),
				this.Armor
			}), this.Health / this._maxHealth, true));
			proTip.Add(SeltaVel.Ui.Tips.Position.TopLeft, new ProTipSegment_Text(pixelSize, PooledCramProjectile._locFile.Format("Tip_KineticDamage", "Kinetic damage {0} ({1} armour pierce)", new object[]
			{
				Rounding.R0(this._pState.KineticDamage),
				Rounding.R2(this._pState.ArmourPiercing)
			})));
			if (this._pState.ExplosiveDamage > 0f)
			{
				proTip.Add(SeltaVel.Ui.Tips.Position.TopLeft, new ProTipSegment_Text(pixelSize, PooledCramProjectile._locFile.Format("Tip_ExplosiveDamage", "Explosive damage {0} ({1}m radius)", new object[]
				{
					Rounding.R0(this._pState.ExplosiveDamage),
					Rounding.R1(this._pState.ExplosiveRadius)
				})));
			}
			if (this._pState.EmpDamage > 0f)
			{
				proTip.Add(SeltaVel.Ui.Tips.Position.TopLeft, new ProTipSegment_Text(pixelSize, PooledCramProjectile._locFile.Format("Tip_EmpDamage", "EMP damage {0}", new object[]
				{
					this._pState.EmpDamage
				})));
			}
			if (this._pState.FragCount > 0)
			{
				proTip.Add(SeltaVel.Ui.Tips.Position.TopLeft, new ProTipSegment_Text(pixelSize, PooledCramProjectile._locFile.Format("Tip_FragmentsDamage", "{0} fragments ({1} damage, {2}° angle)", new object[]
				{
					this._pState.FragCount,
					Rounding.R0(this._pState.FragDamage * FragGenerator.GetAngleDamageMultiplier(this._pState.FragAngle)),
					Rounding.R0(this._pState.FragAngle)
				})));
			}
			if (this._pState.Fusing.UseHighAltitude)
			{
				proTip.Add(SeltaVel.Ui.Tips.Position.TopLeft, new ProTipSegment_Text(pixelSize, PooledCramProjectile._locFile.Format("Tip_HighAltitudeFuseSet", "High altitude fuse set to {0}m", new object[]
				{
					this._pState.Fusing.HighAltitude
				})));
			}
			if (this._pState.Fusing.UseLowAltitude)
			{
				proTip.Add(SeltaVel.Ui.Tips.Position.TopLeft, new ProTipSegment_Text(pixelSize, PooledCramProjectile._locFile.Format("Tip_LowAltitudeFuseSet", "Low altitude fuse set to {0}m", new object[]
				{
					this._pState.Fusing.LowAltitude
				})));
			}
			if (this._pState.Fusing.UseTimeDelay)
			{
				proTip.Add(SeltaVel.Ui.Tips.Position.TopLeft, new ProTipSegment_Text(pixelSize, PooledCramProjectile._locFile.Format("t_TimedFuseSet", "Timed fuse set to {0}s", new object[]
				{
					this._pState.Fusing.TimeDelay
				})));
			}
			if (this._pState.Fusing.UseTimeFromFirstSurface)
			{
				proTip.Add(SeltaVel.Ui.Tips.Position.TopLeft, new ProTipSegment_Text(pixelSize, PooledCramProjectile._locFile.Format("Tip_FirstImpactTimedFuseSet", "First impact timed fuse set to {0}s", new object[]
				{
					this._pState.Fusing.TimeFromFirstSurfaceDelay
				})));
			}
			if (this._pState.Fusing.UseInertial)
			{
				proTip.Add(SeltaVel.Ui.Tips.Position.TopLeft, new ProTipSegment_Text(pixelSize, PooledCramProjectile._locFile.Format("Tip_InertialFuseSet", "Inertial fuse set to {0} degrees", new object[]
				{
					this._pState.Fusing.InertialAngle
				})));
			}
			if (this._pState.Fusing.UsePenetrationDepth)
			{
				proTip.Add(SeltaVel.Ui.Tips.Position.TopLeft, new ProTipSegment_Text(pixelSize, PooledCramProjectile._locFile.Format("Tip_PenetrationDepthFuseSet", "Penetration depth fuse set to {0}m", new object[]
				{
					this._pState.Fusing.PenetrationDepth
				})));
			}
			return proTip;
		}

		/// <summary>
		/// Server-only. Explosive, EMP and fragment payloads each fire independently, and the
		/// result is true if any of them fired.
		/// </summary>
		private bool Explode(IAllConstructBlock C, Block B, Func<Vector3> dynamicPoint, GridCastHit hit = null)
		{
			if (Net.IsClient)
			{
				AdvLogger.LogError("Client should not be running PooledCramProjectile.Explode call. Returning false.", (LogOptions)26);
				return false;
			}
			bool result = false;
			if (this._pState.ExplosiveDamage > 0f)
			{
				// With both a construct and a hit, the blast is centred on the hit's explosion
				// cell converted to global space; otherwise it uses dynamicPoint.
				Vector3i localCell = (C != null && hit != null) ? hit.FindLocalCellForExplosion() : Vector3i.zero;
				ExplosionDamageDescription explosionDamageDescription = new ExplosionDamageDescription(this._pState.Gunner, this._pState.ExplosiveDamage, this._pState.ExplosiveRadius, (C != null) ? C.SafeLocalToGlobal(localCell) : dynamicPoint(), true, true);
				if (hit != null && hit.ConstructInvolved != null && hit.ConstructInvolved.IsMain)
				{
					explosionDamageDescription.MainConstruct = hit.ConstructInvolved;
					explosionDamageDescription.MainConstructCell = localCell;
				}
				ExplosionCreator.Explosion(C, explosionDamageDescription);
				result = true;
			}
			if (this._pState.EmpDamage > 0f)
			{
				// Without a construct, the EMP falls back to the main construct of the last block
				// hit. If none is found, no EMP is applied but result is still set to true.
				if (C == null)
				{
					C = ((this._pState.Fusing.LastBlockHit != null) ? this._pState.Fusing.LastBlockHit.iMain : null);
				}
				if (C != null && B != null)
				{
					C.EmpRestricted.NewEmpSource(B.LocalPosition, this._pState.EmpDamage, this.Gunner);
				}
				else if (C != null)
				{
					ProjectileContactEffectHandler.ApplyEmp(this._pState.EmpDamage, C, dynamicPoint(), this.Gunner, null, 10f);
				}
				result = true;
			}
			if (this._pState.FragCount > 0)
			{
				// A deep copy, so setting fragment damage and AP does not change the shared
				// fragment configuration.
				WeaponConfig shellConfig = WeaponConfigurations.Fragment.DeepCopy();
				shellConfig.KineticDamage = this._pState.FragDamage;
				shellConfig.ArmourPiercing = SharedWeaponConstants.FragAP;
				new FragGenerator(dynamicPoint(), Quaternion.LookRotation(this._pState.FrameStartVelocity, Vector3.up), this._pState.FrameStartVelocity, this.Gunner, C).CreateFrags(shellConfig, this._pState.FragCount, this._pState.FragAngle, 0f, int.MaxValue);
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Explodes only if the direction change exceeds InertialAngle, the inertial fuse is on and
		/// a payload fires; with a 30° angle, a 45° deflection qualifies. The return value tells
		/// the caller whether to retire the shell.
		/// </summary>
		private bool InertialFuse(Func<Vector3> dynamicBeforePosition, Vector3 oldDirection, Vector3 newDirection, GridCastHit hit)
		{
			return Vector3.Angle(oldDirection, newDirection) > this._pState.Fusing.InertialAngle && this._pState.Fusing.UseInertial && this.Explode((hit != null) ? hit.ConstructInvolved : null, null, dynamicBeforePosition, hit);
		}

		/// <summary>
		/// Detonates when penetration has finished, when depth passes the penetration-depth fuse
		/// (0.6 m against a 0.5 m fuse fires), or on any non-ricochet contact if neither the
		/// penetration-depth nor the first-surface timer fuse is set. The blast is placed just
		/// before the hit cell.
		/// </summary>
		private bool PenetrationDepthIsNow(Length depth, GridCastHit hit, bool finished, bool ricochet)
		{
			bool detonate = false;
			if (finished)
			{
				detonate = true;
			}
			else if (this._pState.Fusing.UsePenetrationDepth && depth.Meters > this._pState.Fusing.PenetrationDepth)
			{
				detonate = true;
			}
			else if (!this._pState.Fusing.UseTimeFromFirstSurface && !this._pState.Fusing.UsePenetrationDepth && !ricochet)
			{
				detonate = true;
			}
			return detonate && this.Explode(hit.DamageableObject.GetC(), hit.BlockHit, () => hit.DynamicJustPriorToCellInPointGlobal, hit);
		}

		/// <summary>
		/// Clients ignore damage, and shells already at 1 health or below take no more. Falling to
		/// 1 or below explodes the shell where it is and retires it.
		/// </summary>
		public override void ApplyDamage(IDamageDescription DD)
		{
			if (Net.IsClient || this.Health <= 1f)
			{
				return;
			}
			base.ReduceHealth(DD);
			if (this.Health <= 1f)
			{
				this.Explode(null, null, () => base.SafePosition, null);
				this.Deactivate(false);
			}
		}

		public static ILocFile _locFile = Loc.GetFile("Game_Pools_PooledCramProjectile");

		private MeshFilter MF;

		/// <summary>
		/// Fed the distance travelled by MoveProjectile, and asked each server tick whether the
		/// shell has reached the ground.
		/// </summary>
		private readonly IGroundHitChecker _groundHitChecker = new GroundHitChecker();

		public ObjectInteractionWithWater WaterInteraction { get; private set; } = new ObjectInteractionWithWater();

		/// <summary>
		/// The shell's velocity, damage, payload and fuse state, shared with the casting system and
		/// the fuse callbacks.
		/// </summary>
		public ProjectileImpactState _pState;

		private IProjectileCastingSystem _casting;

		private IPositionReturn positionReturn;

		private IVelocityReturn velocityReturn;

		/// <summary>
		/// Expected time until intercept, replaced by each guidance solution and then counted down
		/// by dt.
		/// </summary>
		private float hitTime;

		private float maxCourseCorrectionDegreesPerSecond = 0f;

		/// <summary>
		/// Upper bound on the vertical gravity component used in MoveProjectile.
		/// </summary>
		public float MinimumGravity = 0f;

		/// <summary>
		/// Set on activation; used as the denominator of the tooltip health bar.
		/// </summary>
		private float _maxHealth;

		private JoinedLatchPrecise _joinedLatch = new JoinedLatchPrecise();

		/// <summary>
		/// Server-side queue of post-collision updates sent to clients.
		/// </summary>
		private readonly ProjectileUpdateCallback _updateCallback = new ProjectileUpdateCallback();
	}
}
