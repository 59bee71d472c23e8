/*
 * Simulates a pooled cannon shell, from activation through flight, contact and detonation, and
 * shows its stats in a tooltip. StartFlowDown builds the impact state and casting system once, and
 * ActivateHere reloads them from a shell model each time the object is reused. Run guards
 * RunInternal, which checks expiry and then moves the shell. The casting system calls
 * PenetrationDepthIsNow, ShieldHit and InertialFuse, and the fuse paths end in Explode. Deactivate
 * ends a shot; on the server the main-thread hide also sends a deactivate RPC to clients, while
 * clients only redraw motion and apply server state updates.
 */
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.Units;
using SeltaVel.Core.Unity;
using SeltaVel.Effects.Pools.Impacts;
using SeltaVel.Effects.Regulation.Trails;
using SeltaVel.Ftd.AdvancedCannons;
using SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Ftd.Game.Pools.SpecialExplosionEffects;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.GridCasts;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using System;
using System.Linq;
using UnityEngine;
using SeltaVel.Common.Planets;

namespace SeltaVel.Ftd.Game.Pools
{
	/// <summary>
	/// Instances are reused across shots; ActivateHere overwrites the per-shot state each time, and
	/// the tracker's iteration tells one shot from the next.
	/// </summary>
	public class AdvPooledProjectile : Projectile, I_QualificationTrackedDamagingObject, IAdvPooledProjectile, IProjectileFollow, IPooled, IBasePooled
	{
		/// <summary>
		/// Copied to the casting system on every server move step and to any fragment generator, so
		/// a change takes effect from the next step.
		/// </summary>
		public bool InteractWithMissiles { get; set; }

		public IPool Pool { get; set; }

		/// <summary>
		/// Identifies this shell in deactivate RPCs and in queued client state updates.
		/// </summary>
		public int IndexInPool { get; set; }

		public LifeCycleTracker LifeCycleTracker { get; private set; }

		/// <summary>
		/// One instance lives for the whole pooled object; ActivateHere resets its damage, armour
		/// piercing and velocity for each shot.
		/// </summary>
		public ProjectileImpactState _pState { get; private set; }

		/// <summary>
		/// Seconds of flight allowed before RunInternal expires the shell; both activation and
		/// deactivation set it back to 30.
		/// </summary>
		public float LifeTime { get; private set; }

		/// <summary>
		/// One-time setup: hides the object and wires the damage system's callbacks to this
		/// instance's fuse methods, so every cast contact is routed into Explode decisions.
		/// </summary>
		protected override void StartFlowDown()
		{
			IsActive = false;
			gameObject.SetActive(false);
			LifeCycleTracker = new LifeCycleTracker(this);
			// Zero damage and piercing until ActivateHere resets it with values from the shell
			// model.
			_pState = new ProjectileImpactState(0f, 0f, Vector3.one, null);
			_casting = new ProjectileCastingSystem();
			_casting.DamageSystem = new ProjectileDamage();
			_casting.DamageSystem.fnPenDepth = PenetrationDepthIsNow;
			_casting.DamageSystem.fnShieldHit = ShieldHit;
			_casting.fnInertialFusing = ((Func<Vector3> dynamicBeforePosition, Vector3 oldDirection, Vector3 newDirection, GridCastHit hit) => InertialFuse(dynamicBeforePosition, oldDirection, newDirection, hit));
		}

		/// <summary>
		/// Clears the trail after the base handles the shift, so trail points recorded before it
		/// are dropped.
		/// </summary>
		public override void OnFrameShift()
		{
			base.OnFrameShift();
			TrailWrapper?.ClearLine();
		}

		/// <summary>
		/// On a client this does nothing unless serverToClient is true, so clients end a shot only
		/// on the server's word; server and single player always proceed.
		/// </summary>
		public void Deactivate(bool serverToClient)
		{
			if (Net.NetworkType != NetworkType.Client || serverToClient)
			{
				_shellModel?.PartsAndMesh.ShellDestroyed();
				// Advancing the iteration marks the current shot as finished for anything holding
				// the tracker.
				LifeCycleTracker.IncrementIteration();
				_minimumGravity = 0.0f;
				IsActive = false;
				LifeTime = 30f;
				// Deactivate is reached from RunInternal and cast callbacks, so the GameObject
				// change is dispatched to the main thread as Unity requires.
				GameEvents.Callbacks.DispatchToMainThread(new Action(SetInactiveMainThread));
			}
		}

		private void SetInactiveMainThread()
		{
			// The server tells clients which pool slot to deactivate before hiding its own copy.
			if (Net.IsServer)
				InstantComs.GetSingleton().SendRpc(new RpcRequest((Action<NetworkView>)(n => ServerOutgoingRpcs.DeactivateProjectile(n, IndexInPool, ProjectilePoolType.Aps))));
			gameObject.SetActive(false);
		}

		/// <summary>
		/// A still-active shell is deactivated first, so its iteration advances before the new
		/// shot's state is loaded.
		/// </summary>
		public void ActivateHere(Vector3 position, Vector3 velocityVector, ShellModel shellModel)
		{
			if (IsActive)
				Deactivate(false);
			IsActive = true;
			// Launch speed drives damage, armour piercing, graviton force, splash size and trail
			// time below.
			float magnitude = velocityVector.magnitude;
			_shellModel = shellModel;
			_pState.Reset(shellModel.KineticDamage.GetKineticDamage(magnitude), shellModel.ArmourPierce.GetArmourPiercing(magnitude), velocityVector);
			_pState.ApplyAsMeleeDamage = shellModel.KineticDamage.ApplyAsMeleeDamage();
			_pState.GravitonForce = _shellModel.Propellant.GetGravitonForce(magnitude);
			_casting.Reset();
			_pState.Gunner = Gunner;
			MainThreadPosition = position;
			MainThreadRotation = Quaternion.LookRotation(velocityVector);
			// Scales the mesh by diameter relative to the standard module diameter, e.g. a shell
			// twice the standard diameter is drawn at scale 2.
			transform.localScale = Vector3.one * shellModel.Diameter / ShellConstants.ModuleStandardDiameter;
			_waterInteraction.Reset(0.5f, ShellConstants.VolumeAndSpeedToSplashSize(shellModel.Propellant.ShellVolume, magnitude));
			if (shellModel.PartsAndMesh.ShellParts.Any(t => t.Type == ShellModuleType.WaterPenetrator))
			{
				// A water penetrator removes splash strength and any chance of skimming.
				_waterInteraction.WaterEffectStrength = 0.0f;
				_waterInteraction.ChanceToSkim = 0.0f;
			}
			if (shellModel.PartsAndMesh.ShellParts.Any(t => t.Type == ShellModuleType.SkimmerTip))
			{
				// A skimmer tip makes skimming near certain and sets the skim angle to 0.3.
				_waterInteraction.ChanceToSkim = 1000f;
				_waterInteraction.SkimAngle = 0.3f;
			}
			if (shellModel.PartsAndMesh.ShellParts.Any(t => t.Type == ShellModuleType.GravCompensator))
				_minimumGravity = StaticPhysics.GetGravityForAltitude(SafePosition.y).y;
			if ((double)shellModel.ExplosiveCharges.GetShieldDisruptionMultiplier() < 1.0)
				_pState.ShieldPiercing = 1f;
			ShellModuleParams shellModuleParams = shellModel.PartParams.Parameters.FirstOrDefault(t => t.Type == ShellModuleType.VisibleFlare);
			float shellTrailTime = SharedWeaponConstants.GetShellTrailTime(magnitude);
			// Width is at least 0.15, e.g. diameter 0.05 gives 0.1 and is raised to 0.15, while
			// diameter 0.2 gives 0.4.
			float trailWidth = Mathf.Max(0.15f, shellModel.Diameter * 2f);
			// With a visible flare part, its tracer width and colour are used and the trail lasts
			// longer; otherwise the default trail material and colour are restored.
			if (shellModuleParams != null)
			{
				trailWidth *= shellModuleParams.TracerWidth;
				shellTrailTime *= AdvCannonConstants.TracerTrailLengthMultiplier;
				TrailWrapper.SetMaterial(StaticInstantiables.TracerAdd.Get());
				TrailWrapper.Color = shellModuleParams.VisibleFlareRealColor;
			}
			else
			{
				TrailWrapper.WipeMaterial();
				TrailWrapper.Color = SharedWeaponConstants.ShellTrailColor;
			}
			TrailWrapper.StartWidth = trailWidth;
			TrailWrapper.Time = shellTrailTime;
			// Clearing here keeps the trail from joining this shot to where the pooled object last
			// was.
			TrailWrapper.ClearLine();
			gameObject.GetComponent<MeshFilter>().mesh = shellModel.PartsAndMesh.Mesh.ShellMesh;
			// Fusing interpolation reads the time since this moment.
			TimeOfFiring.Now();
			gameObject.SetActive(true);
			// Lets Explode detonate again for the new shot.
			_explodedAlready = false;
			LifeTime = 30f;
			Length = shellModel.Propellant.LengthOfShell;
			Diameter = shellModel.Diameter;
			ActiveDetectionRange = ProjectileCalcs.DetectableRangeCalculation(Diameter, Length, shellModel.GetDetectionRangeModifier());
			Health = shellModel.Health;
		}

		/// <summary>
		/// Maps a flare index to a colour; indices 8 to 10 are double-intensity green, red and
		/// blue, and any index outside 0 to 10 falls back to white.
		/// </summary>
		public static Color GetFlareColor(int i)
		{
			Color white = Color.white;
			switch (i)
			{
				case 0:
					white = Color.white;
					break;
				case 1:
					white = Color.red;
					break;
				case 2:
					white = Color.blue;
					break;
				case 3:
					white = Color.green;
					break;
				case 4:
					white = Color.cyan;
					break;
				case 5:
					white = Color.magenta;
					break;
				case 6:
					white = Color.yellow;
					break;
				case 7:
					white = Color.gray;
					break;
				case 8:
					white = Color.green * 2f;
					break;
				case 9:
					white = Color.red * 2f;
					break;
				case 10:
					white = Color.blue * 2f;
					break;
			}
			return white;
		}

		/// <summary>
		/// Applies server-sent position and velocity on a client; only a ricochet also plays the
		/// crunch sound and a metal hit effect.
		/// </summary>
		public void Client_ProjectileStateUpdate(Vector3 position, Vector3 velocity, ProjectileUpdateType stateUpdateType)
		{
			MainThreadPosition = position;
			_pState.VelocityVector = velocity;
			MainThreadRotation = Quaternion.LookRotation(_pState.VelocityVector.normalized, Vector3.up);
			if (stateUpdateType != ProjectileUpdateType.Ricochet)
				return;
			_pState.PlayCrunch(position);
			((HitPool)Pooler.GetPool<MetalHitPool>()).ActivateHere(position, Quaternion.identity);
		}

		public override UnityEngine.Vector3 Velocity
		{
			get
			{
				return this._pState.VelocityVector;
			}
		}
		/// <summary>
		/// Returns at once when the latch refuses to join, and the finally releases the latch even
		/// if RunInternal throws.
		/// </summary>
		public void Run()
		{
			if (!this._joinedLatch.NotJoinedThenJoin())
			{
				return;
			}
			try
			{
				this.RunInternal();
			}
			finally
			{
				this._joinedLatch.Finished();
			}
		}

		private void RunInternal()
		{
			// Expiry is decided only off the client: flight time past LifeTime, or kinetic damage
			// at or below 1.
			if (Net.NetworkType != NetworkType.Client)
			{
				if ((double)this.FlightTime > (double)this.LifeTime || (double)this._pState.KineticDamage <= 1.0)
				{
					this.Deactivate(false);
				}
			}
			// IsActive is rechecked after each stage because the expiry check and the move can
			// both deactivate the shell.
			if (this.IsActive)
			{
				this._pState.Gunner = this.Gunner;
				this.MoveProjectile();
			}
			if (this.IsActive)
			{
				Vector3 velocityVector = this._pState.VelocityVector;
				// Water handling works on a copy of the velocity; on contact the change in
				// direction is tested against the inertial fuse before the new velocity is
				// adopted.
				if (this._waterInteraction.OtherStuff(this.SafePosition, ref velocityVector))
				{
					if (!this.InertialFuse(() => this.SafePosition, this._pState.VelocityVector.normalized, velocityVector.normalized, null))
					{
						this._pState.VelocityVector = velocityVector;
						this.UpdateClientsWithStateAfterCollision(ProjectileUpdateType.WaterSkim);
					}
					else
					{
						this.Deactivate(false);
						return;
					}
				}
				// Written back even when no contact was reported, so any change the water check
				// made is kept.
				this._pState.VelocityVector = velocityVector;
				if (Net.NetworkType != NetworkType.Client)
				{
					// Ground contact is decided on the server, which detonates at the current
					// position and deactivates whether or not anything exploded.
					if (this._groundHitChecker.GroundHitCheck(this.SafePosition))
					{
						this.Explode(null, null, () => this.SafePosition, null);
						this.Deactivate(false);
					}
				}
			}
		}

		/// <summary>
		/// MoveProjectile adds each step's length to this checker's distance counter.
		/// </summary>
		private readonly IGroundHitChecker _groundHitChecker = new GroundHitChecker();


		private readonly ObjectInteractionWithWater _waterInteraction = new ObjectInteractionWithWater();

		/// <summary>
		/// Gravity is added to the velocity before the step is taken from it. Past the effective
		/// range time, drag divides velocity by 1 + speed × 0.004 × dt: at 500 m/s and dt 0.025 the
		/// divisor is 1.05, giving about 476 m/s, and the trail time shrinks by the factor 1 − 0.5
		/// × dt.
		/// </summary>
		public void MoveProjectile()
		{
			Vector3 safePosition = this.SafePosition;
			Vector3 gravityForAltitude = StaticPhysics.GetGravityForAltitude(safePosition.y);
			gravityForAltitude.y = Mathf.Min(gravityForAltitude.y, this._minimumGravity);
			float deltaTime = GameTimer.Instance.FixedDeltaTimeCache;
			this._pState.VelocityVector += gravityForAltitude * deltaTime;
			if ((double) FlightTime > (double) this._shellModel.EffectiveRange.GetEffectiveTime())
			{
				this._pState.VelocityVector = _pState.VelocityVector / (1f + _pState.VelocityVector.magnitude * 0.004f * deltaTime);
				this.TrailWrapper.Time = TrailWrapper.Time * (1f - 0.5f * deltaTime);
			}
			// The pre-cast velocity is kept for fragment direction in Explode.
			this._pState.FrameStartVelocity = this._pState.VelocityVector;
			Vector3 step = this._pState.FrameStartVelocity * deltaTime;
			Vector3 endPosition = safePosition + step;
			float magnitude = step.magnitude;
			this._groundHitChecker.DistanceSinceGroundCheck += magnitude;
			// A zero-length step ends the shot, which also keeps the direction division below from
			// dividing by zero.
			if (magnitude <= 0f)
			{
				this.Deactivate(false);
				return;
			}
			Vector3 direction = step / magnitude;
			if (Net.NetworkType != NetworkType.Client)
			{
				this._casting.InteractWithMissilesAndCrams = this.InteractWithMissiles;
				// Only the server casts the step; a Deactivate result ends the shot and a ricochet
				// is broadcast to clients.
				ProjectileUpdateType projectileUpdateType = this._casting.CastMe(this._pState, this, endPosition, safePosition, direction, magnitude, this._pState.VelocityVector);
				if (projectileUpdateType == ProjectileUpdateType.Deactivate)
				{
					this.Deactivate(false);
					return;
				}
				if (projectileUpdateType == ProjectileUpdateType.Ricochet)
				{
					this.UpdateClientsWithStateAfterCollision(projectileUpdateType);
				}
				Vector3 pos;
				// Time-based fuses may place the detonation between steps; the shell deactivates
				// only if Explode actually fired.
				if (this._pState.Fusing.TryInterpolateExplosionPosition(this.SafePosition, this._pState.VelocityVector, this._pState.TimeSinceFirstSurface, this.TimeOfFiring.Since, out pos) && this.Explode(null, null, () => pos, null))
				{
					this.Deactivate(false);
					return;
				}
			}
			else
			{
				// Clients move along the straight step without casting, relying on server updates
				// for collisions.
				base.RequestPositionShift(endPosition, safePosition);
				base.AnyThreadRotationSet(Quaternion.LookRotation(direction, Vector3.up));
			}
		}
		/// <summary>
		/// Server only, and only while active; the update is queued with the pool index for
		/// delivery to clients.
		/// </summary>
		public void UpdateClientsWithStateAfterCollision(ProjectileUpdateType type)
		{
			if (!Net.IsServer)
			{
				return;
			}
			if (!this.IsActive)
			{
				return;
			}
			this._updateCallback.Enqueue(this.IndexInPool, this.SafePosition, this._pState.VelocityVector, type, ProjectilePoolType.Aps);
		}

		private bool InertialFuse(Func<Vector3> dynamicBeforePosition, Vector3 oldDirection, Vector3 newDirection, GridCastHit hit)
		{
			// Both the angle test and UseInertial must pass before Explode is called, e.g. a 30°
			// turn against a 20° fuse angle detonates.
			return (double) Vector3.Angle(oldDirection, newDirection) > (double) this._pState.Fusing.InertialAngle && this._pState.Fusing.UseInertial && this.Explode(hit?.ConstructInvolved, (Block) null, dynamicBeforePosition, hit);
		}

		/// <summary>
		/// Tested in order: a finished penetration always fuses; with a depth fuse, passing its
		/// depth fuses, e.g. 0.7 m against 0.5 m; without one, any non-ricochet contact fuses, as
		/// does a ricochet with a soft head; last, a first-surface fuse with zero delay fuses.
		/// </summary>
		private bool PenetrationDepthIsNow(Length depth, GridCastHit hit, bool finished, bool ricochet)
		{
			bool shouldExplode = false;
			if (finished)
				shouldExplode = true;
			else if ((double)depth.Meters > (double)this._pState.Fusing.PenetrationDepth && this._pState.Fusing.UsePenetrationDepth)
				shouldExplode = true;
			else if (!this._pState.Fusing.UsePenetrationDepth && (!ricochet || this._shellModel.Fusing.HasSoftHead()))
				shouldExplode = true;
			else if (this._pState.Fusing.UseTimeFromFirstSurface && (double)this._pState.Fusing.TimeFromFirstSurfaceDelay == 0.0)
				shouldExplode = true;
			// Detonates at the point just before the hit cell.
			return shouldExplode && this.Explode(hit.DamageableObject.GetC(), hit.BlockHit, () => hit.DynamicJustPriorToCellInPointGlobal, hit);
		}

		/// <summary>
		/// Applies the shell's disruption to a shield projector when the multiplier is below 1, and
		/// returns false in every case.
		/// </summary>
		private bool ShieldHit(GridCastHit hit)
		{
			var cast = hit.BlockHit as ShieldProjector;
			float shieldDisruption = _shellModel.ExplosiveCharges.GetShieldDisruptionMultiplier();
			if (cast != null && shieldDisruption < 1f)
				cast.ApplyDisruption(shieldDisruption);
			return false;
		}

		/// <summary>
		/// Fires at most once per shot and never on a client. Each charge type on the shell sets
		/// the result to true even when there is no construct to damage, and only a true result
		/// blocks later calls.
		/// </summary>
		private bool Explode(IAllConstructBlock C, Block B, Func<Vector3> dynamicPoint, GridCastHit hit = null)
		{
			if (_explodedAlready) return false;
			if (Net.IsClient)
			{
				AdvLogger.LogError("Client should not be running AdvPooledProjectile.Explode call. Returning false.");
				return false;
			}
			bool exploded = false;

			if (_shellModel.ExplosiveCharges.GetHighEnergyPenetrationPerAc() > 1f)
			{
				if (C != null)
				{
					// Fragment damage is split evenly over the particles, e.g. 600 over 30
					// particles gives 20 each.
					HighEnergyPenetrator.HighEnergyBlast(dynamicPoint(), SafeForward, Gunner, C, _shellModel.ExplosiveCharges.GetHighEnergyPenetrationPerAc(), _shellModel.ExplosiveCharges.GetHighEnergyParticulateCount(), _shellModel.ExplosiveCharges.GetHighEnergyFragDamage() / _shellModel.ExplosiveCharges.GetHighEnergyParticulateCount());
				}
				exploded = true;
			}
			if (_shellModel.ExplosiveCharges.GetHighEnergyPenetrationPerAcFromSecondaryWarhead() > 1f)
			{
				if (C != null)
				{
					HighEnergyPenetrator.HighEnergyBlast(dynamicPoint(), SafeForward, Gunner, C, _shellModel.ExplosiveCharges.GetHighEnergyPenetrationPerAcFromSecondaryWarhead(), _shellModel.ExplosiveCharges.GetHighEnergyParticulateCountFromSecondaryWarhead(), _shellModel.ExplosiveCharges.GetHighEnergyFragDamageFromSecondaryWarhead() / _shellModel.ExplosiveCharges.GetHighEnergyParticulateCountFromSecondaryWarhead());
				}
				exploded = true;
			}
			// A shell that is no longer active deals 20% of explosive and flak damage and radius,
			// e.g. 1000 damage over 5 m becomes 200 over 1 m.
			float damageScale = IsActive ? 1f : 0.2f;
			bool isEx = _shellModel.ExplosiveCharges.GetExplosionDamage() > 0;
			bool isFlak = _shellModel.ExplosiveCharges.GetFlakExplosionDamage() > 0;
			if (isEx || isFlak)
			{
				var c = hit?.ConstructInvolved;
				// On a construct the blast is centred on a local cell chosen by the hit; otherwise
				// at the supplied point.
				var cellIndex = c != null ? hit.FindLocalCellForExplosion() : Vector3i.zero;
				var pos = c != null ? c.SafeLocalToGlobal((Vector3)cellIndex) : dynamicPoint();
				if (isEx)
				{
					var exDamage = new ExplosionDamageDescription(_pState.Gunner, _shellModel.ExplosiveCharges.GetExplosionDamage() * damageScale, _shellModel.ExplosiveCharges.GetExplosionRadius() * damageScale, pos);
					if (hit != null && c != null && c.IsMain)
					{
						exDamage.MainConstruct = c;
						exDamage.MainConstructCell = cellIndex;
					}
					ExplosionCreator.Explosion(C, exDamage);
					exploded = true;
				}
				if (isFlak)
				{
					var flakDamage = new ExplosionDamageDescription(_pState.Gunner, _shellModel.ExplosiveCharges.GetFlakExplosionDamage() * damageScale, _shellModel.ExplosiveCharges.GetFlakExplosionRadius() * damageScale, pos);
					flakDamage.IsFlak = true;
					if (hit != null && c != null && c.IsMain)
					{
						flakDamage.MainConstruct = c;
						flakDamage.MainConstructCell = cellIndex;
					}
					ExplosionCreator.Explosion(C, flakDamage);
					exploded = true;
				}
			}
			// An inactive shell stops here with true, skipping the remaining effects and leaving
			// _explodedAlready unset.
			if (!IsActive)
				return true;
			if (_shellModel.ExplosiveCharges.GetEmpDamage() > 0f)
			{
				var fusing = _pState.Fusing;
				// Without a construct, EMP falls back to the last block hit when a depth or
				// first-surface fuse is in use.
				if (C == null && (fusing.UsePenetrationDepth || fusing.UseTimeFromFirstSurface) && fusing.LastBlockHit != null)
					C = fusing.LastBlockHit;
				if (C != null)
				{
					var empPoint = B == (Block)null ? dynamicPoint() : B.GameWorldPosition;
					ProjectileContactEffectHandler.ApplyEmp(_shellModel.ExplosiveCharges.GetEmpDamage(), C, empPoint, Gunner, B);
				}
				exploded = true;
			}
			if (_shellModel.ExplosiveCharges.GetSpallingDamagePotential() > 1f)
			{
				// Spalling needs both a construct and a block, and is driven into the surface
				// against its normal, or along the shell's forward direction without a hit.
				if (C != null && B != (Block)null)
				{
					var spallingDirection = hit != null ? -hit.GlobalNormal : SafeForward;
					SpallingGenerator.GenerateSpalling(dynamicPoint(), spallingDirection, Gunner, C, _shellModel.ExplosiveCharges.GetSpallingDamagePotential());
				}
				exploded = true;
			}
			if (C != null && B != (Block)null && _shellModel.ExplosiveCharges.GetThumpDamage() > 0f)
			{
				// Thump damage goes straight to the hit block, using a fixed armour piercing
				// value.
				var hmm = new KineticDamageDescription(Gunner, _shellModel.ExplosiveCharges.GetThumpDamage(), AdvCannonConstants.HeshThumpAp);
				C.CollisionsRestricted.ApplyDamageBlock(hmm, B);
				exploded = true;
			}
			if (_shellModel.ExplosiveCharges.GetFragCount() > 0)
			{
				var fragData = new WeaponConfig
				{
					KineticDamage = _shellModel.ExplosiveCharges.GetFragDamage(),
					ArmourPiercing = SharedWeaponConstants.FragAP,
					Speed = ShellConstants.FragVelocity,
					SpeedError = 0.1f
				};

				// Fragments are aimed along the velocity from the start of this step.
				var fragGenerator = new FragGenerator(dynamicPoint(), Quaternion.LookRotation(_pState.FrameStartVelocity, Vector3.up), _pState.FrameStartVelocity, Gunner, C);
				fragGenerator.InteractWithMissiles = InteractWithMissiles;
				fragGenerator.CreateFrags(fragData, _shellModel.ExplosiveCharges.GetFragCount(), _shellModel.ExplosiveCharges.GetFragAngle(), _shellModel.ExplosiveCharges.GetFragOffset());
				exploded = true;
			}
			float smokeDensity = _shellModel.ExplosiveCharges.GetSmokeAmount();
			if (smokeDensity > 0.0f)
			{
				// Captured now because the smoke is placed later on the main thread.
				var pos = SafePosition;
				var rot = SafeRotation;
				var team = Gunner.FactionId;
				GameEvents.Callbacks.DispatchToMainThread(() => MainThreadDeploySmoke(C, pos, rot, team, smokeDensity));
				exploded = true;
			}
			if (exploded) _explodedAlready = true;
			return exploded;
		}

		[MainThread("Always done on main thread via dispatch (if neccessary)")]
		private void MainThreadDeploySmoke(IAllConstructBlock C, Vector3 pos, Quaternion rot, SeltaVel.Core.Id.ObjectId team, float amount)
		{
			// Places a smoke volume at the captured pose with the given amount, linking it to the
			// source construct when there is one.
			var smoke = R_Gameplay.SmokeVolume.InstantiateACopy(pos, rot);
			smoke.Amount = amount;
			if (C != null)
				smoke.SetConstructableDeployedFrom(C.iMain);
			TransformOrganiser.Instance.Organise(smoke.myTransform, "Smoke Volume");
			smoke.DeployingTeam = team;
		}

		/// <summary>
		/// Speed, kinetic damage and armour piercing come from the live flight state, while warhead
		/// and fuse lines come from the shell model; the last line uses the same test as drag in
		/// MoveProjectile.
		/// </summary>
		public override IToolTip GetInfo()
		{
			int width = 400;
			ProTip proTip = new ProTip();
			proTip.Add(SeltaVel.Ui.Tips.Position.Title, new ProTipSegment_TitleSubTitle(_locFile.Get("Tip_ApsShell", "APS shell", true), _locFile.Format("Tip_ApsShell_Tip", "Speed {0}m/s", _pState.VelocityVector.magnitude.R1())));
			proTip.Add(SeltaVel.Ui.Tips.Position.Middle, new ProTipSegment_Text(width, _locFile.Format("Tip_CurrentHealth", "Current health <<{0}>> (<<{1}>> armor)", Health, Armor)));
			proTip.Add(SeltaVel.Ui.Tips.Position.Middle, new ProTipSegment_Text(width, _locFile.Format("Tip_KineticDamage", "Kinetic damage: <<{0}>>", Mathf.Round(_pState.KineticDamage))));
			proTip.Add(SeltaVel.Ui.Tips.Position.Middle, new ProTipSegment_Text(width, _locFile.Format("Tip_ArmourPiercing", "Armour piercing: <<{0}>>", _pState.ArmourPiercing.R1())));
			if (_shellModel.ExplosiveCharges.GetExplosionDamage() > 0.0)
				proTip.Add(SeltaVel.Ui.Tips.Position.Middle, new ProTipSegment_Text(width, _locFile.Format("Tip_ExplosiveDamage", "Explosive damage: <<{0}>>", _shellModel.ExplosiveCharges.GetExplosionDamage().R0())));
			if (_shellModel.ExplosiveCharges.GetFlakExplosionDamage() > 0.0)
				proTip.Add(SeltaVel.Ui.Tips.Position.Middle, new ProTipSegment_Text(width, _locFile.Format("Tip_FlakDamage", "Flak damage: <<{0}>>", _shellModel.ExplosiveCharges.GetFlakExplosionDamage().R0())));
			if (_shellModel.ExplosiveCharges.GetEmpDamage() > 0.0)
				proTip.Add(SeltaVel.Ui.Tips.Position.Middle, new ProTipSegment_Text(width, _locFile.Format("Tip_EmpDamage", "EMP damage: <<{0}>>", _shellModel.ExplosiveCharges.GetEmpDamage().R0())));
			if (_shellModel.ExplosiveCharges.GetThumpDamage() > 0.0)
			{
				// The spalling line is shown under the thump condition and scaled by the squash
				// fragment angle multiplier.
				float angleDamageMultiplier = FragGenerator.GetAngleDamageMultiplier(SharedWeaponConstants.SquashFragAngle);
				proTip.Add(SeltaVel.Ui.Tips.Position.Middle, new ProTipSegment_Text(width, _locFile.Format("Tip_HeshThumpDamage", "HESH thump damage <<{0}>>", _shellModel.ExplosiveCharges.GetThumpDamage().R1())));
				proTip.Add(SeltaVel.Ui.Tips.Position.Middle, new ProTipSegment_Text(width, _locFile.Format("Tip_HeshSpallingDamage", "HESH spalling damage <<{0}>>", (_shellModel.ExplosiveCharges.GetSpallingDamagePotential() * angleDamageMultiplier).R0())));
			}
			if (_shellModel.ExplosiveCharges.GetHighEnergyPenetrationPerAc() > 0.0)
			{
				float angleDamageMultiplier = FragGenerator.GetAngleDamageMultiplier(SharedWeaponConstants.HeatFragAngle);
				proTip.Add(SeltaVel.Ui.Tips.Position.Middle, new ProTipSegment_Text(width, _locFile.Format("Tip_HeatPenetration", "HEAT penetration <<{0}>>", _shellModel.ExplosiveCharges.GetHighEnergyPenetrationPerAc().R1())));
				proTip.Add(SeltaVel.Ui.Tips.Position.Middle, new ProTipSegment_Text(width, _locFile.Format("Tip_HeatDamage", "HEAT damage <<{0}>> (<<{1}>> fragments)", (_shellModel.ExplosiveCharges.GetHighEnergyFragDamage() * angleDamageMultiplier).R0(), _shellModel.ExplosiveCharges.GetHighEnergyParticulateCount())));
			}
			if (_shellModel.ExplosiveCharges.GetHighEnergyPenetrationPerAcFromSecondaryWarhead() > 0.0)
			{
				float angleDamageMultiplier = FragGenerator.GetAngleDamageMultiplier(SharedWeaponConstants.HeatFragAngle);
				proTip.Add(SeltaVel.Ui.Tips.Position.Middle, new ProTipSegment_Text(width, _locFile.Format("Tip_SecondaryHeatPenetration", "Secondary HEAT penetration <<{0}>>", _shellModel.ExplosiveCharges.GetHighEnergyPenetrationPerAcFromSecondaryWarhead().R1())));
				proTip.Add(SeltaVel.Ui.Tips.Position.Middle, new ProTipSegment_Text(width, _locFile.Format("Tip_SecondaryHeatDamage", "Secondary HEAT damage <<{0}>> (<<{1}>> fragments)", (_shellModel.ExplosiveCharges.GetHighEnergyFragDamageFromSecondaryWarhead() * angleDamageMultiplier).R0(), _shellModel.ExplosiveCharges.GetHighEnergyParticulateCountFromSecondaryWarhead())));
			}
			int fragCount = _shellModel.ExplosiveCharges.GetFragCount();
			if (fragCount > 0)
			{
				float fragDamage = _shellModel.ExplosiveCharges.GetFragDamage();
				float fragAngle = _shellModel.ExplosiveCharges.GetFragAngle();
				float angledFragDamage = fragDamage * FragGenerator.GetAngleDamageMultiplier(fragAngle);
				proTip.Add(SeltaVel.Ui.Tips.Position.Middle, new ProTipSegment_Text(width, _locFile.Format("Tip_FragDamage", "Frag damage <<{0}>> (<<{1}>> fragments)", angledFragDamage.R1(), fragCount)));
			}
			if (_pState.Fusing.UseTimeDelay)
				proTip.Add(SeltaVel.Ui.Tips.Position.Middle, new ProTipSegment_Text(width, _locFile.Format("Tip_TimeDelayFuseSet", "Time delay fuse set to {0}s.", _pState.Fusing.TimeDelay)));
			if (_pState.Fusing.UseHighAltitude)
				proTip.Add(SeltaVel.Ui.Tips.Position.Middle, new ProTipSegment_Text(width, _locFile.Format("Tip_HighAltitudeFuse", "High altitude fuse: {0}", _pState.Fusing.HighAltitude)));
			if (_pState.Fusing.UseLowAltitude)
				proTip.Add(SeltaVel.Ui.Tips.Position.Middle, new ProTipSegment_Text(width, _locFile.Format("Tip_LowAltitudeFuse", "Low altitude fuse: {0}", _shellModel.Fusing.GetAltitudeToExplodeBelow())));
			if (_pState.Fusing.UseTimeFromFirstSurface)
				proTip.Add(SeltaVel.Ui.Tips.Position.Middle, new ProTipSegment_Text(width, _locFile.Format("Tip_FirstSurfaceFuseTime", "First surface fuse time: {0}", _pState.Fusing.TimeFromFirstSurfaceDelay)));
			if (_pState.Fusing.UsePenetrationDepth)
				proTip.Add(SeltaVel.Ui.Tips.Position.Middle, new ProTipSegment_Text(width, _locFile.Format("Tip_PenetrationDepthFuseDistance", "Penetration depth fuse distance {0}m", _pState.Fusing.PenetrationDepth)));
			if (_shellModel.Fusing.GetProximity() > 0f)
				proTip.Add(SeltaVel.Ui.Tips.Position.Middle, new ProTipSegment_Text(width, _locFile.Format("Tip_ProximityFuseDistance", "Proximity fuse distance {0}m", _shellModel.Fusing.GetProximity())));
			if (_shellModel.Fusing.HasInertialFuse())
				proTip.Add(SeltaVel.Ui.Tips.Position.Middle, new ProTipSegment_Text(width, _locFile.Format("Tip_HasInertialFuseSet", "Has inertial fuse set to {0}{1}", _shellModel.Fusing.GetAngleChangeBeforeExplode(), "°")));
			if ((double)FlightTime > (double)_shellModel.EffectiveRange.GetEffectiveTime())
				proTip.Add(SeltaVel.Ui.Tips.Position.Middle, new ProTipSegment_Text(width, _locFile.Get("Tip_DragIsTaking", "<color=red>Shell now beyond effecitve range and drag is taking over</color>", true)));
			return proTip;
		}

		/// <summary>
		/// Server only; a shell already at or below 1 health ignores further damage, and one
		/// brought to that level detonates in place and deactivates, e.g. 10 health taking 9.5
		/// drops to 0.5 and explodes.
		/// </summary>
		public override void ApplyDamage(IDamageDescription DD)
		{
			if (Net.NetworkType == NetworkType.Client) return;
			if ((double)Health <= 1)
				return;
			ReduceHealth(DD);
			if ((double)Health > 1.0)
				return;
			Explode(null, null, () => SafePosition, null);
			Deactivate(false);
		}

		/// <summary>
		/// Shared by every instance for tooltip text.
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("Game_Pools_AdvPooledProjectile");
		private IProjectileCastingSystem _casting;
		private ShellModel _shellModel;
		private float _minimumGravity;
		private bool _explodedAlready;
		/// <summary>
		/// Latch that Run uses to keep RunInternal from overlapping itself.
		/// </summary>
		private JoinedLatchPrecise _joinedLatch = new JoinedLatchPrecise();
		/// <summary>
		/// Queue for the collision state updates the server sends to clients.
		/// </summary>
		private readonly ProjectileUpdateCallback _updateCallback = new ProjectileUpdateCallback();
	}
}
