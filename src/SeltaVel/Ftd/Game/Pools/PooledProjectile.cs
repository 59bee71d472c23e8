/*
 * Runs a reusable simple projectile that a pool activates and deactivates instead of destroying.
 * ActivateHere resets its impact state, position and lifetime from any thread and queues the
 * visual setup (mesh, scale, trail, splash) for the main thread. Deactivate advances the lifecycle
 * iteration and queues the hide step. Each tick, Run guards RunInternal with a join latch:
 * RunInternal expires the shell, calls MoveProjectile to apply gravity and cast along the step,
 * then handles water skims and ground hits. The casting system calls back into InertialFuse and
 * PenetrationDepthIsNow, and both lead to Explode for the explosive, EMP and fragment effects. On
 * a Networked game, MoveProjectile only shifts the transform, and server updates reach clients
 * through Client_ProjectileStateUpdate.
 */
using System;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Pooling;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.Units;
using SeltaVel.Effects.Pools.Impacts;
using SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.GridCasts;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Common.Planets;

namespace SeltaVel.Ftd.Game.Pools
{
	public class PooledProjectile : Projectile, I_QualificationTrackedDamagingObject, IPooled, IBasePooled
	{
		/// <summary>
		/// Localisation file that GetInfo formats every tooltip line from, with the English text as
		/// the fallback argument.
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("Game_Pools_PooledProjectile");


		private MeshFilter MF;
		private MeshRenderer MR;
		/// <summary>
		/// Material restored by SetNewMaterial when a custom shell material is cleared; SetMaterial
		/// replaces it.
		/// </summary>
		private Material _defaultMaterial;
		/// <summary>
		/// True only while a custom shell material is on the renderer, so clearing it restores
		/// _defaultMaterial once instead of on every call.
		/// </summary>
		private bool _isCustomMaterial = false;
		/// <summary>
		/// Last mesh type applied; Deactivate resets it to unset so the next SetMeshType always
		/// reloads the mesh, even if the type matches the previous life.
		/// </summary>
		private enumProjectileMeshType _meshType = enumProjectileMeshType.unset;
		public ProjectileImpactState _pState;
		/// <summary>
		/// Base trail time; SetActiveMainThread multiplies it by the profile's trail length factor
		/// before handing it to the trail.
		/// </summary>
		protected float TRtime = 0.1f;

		private IProjectileCastingSystem _casting;

		public bool InteractWithMissiles { get; set; }

		/// <summary>
		/// Its distance counter is fed by MoveProjectile each step; RunInternal asks it for ground
		/// contact on non-client peers.
		/// </summary>
		private readonly IGroundHitChecker _groundHitChecker = new GroundHitChecker();
		private ObjectInteractionWithWater _waterInteraction = new ObjectInteractionWithWater();

		/// <summary>
		/// Clears the trail after a frame shift so the line does not join points recorded before
		/// and after the shift.
		/// </summary>
		public override void OnFrameShift()
		{
			base.OnFrameShift();
			this.TrailWrapper?.ClearLine();
		}

		/// <summary>
		/// Preset cannon and autocannon types set mesh, scale, splash size and trail colour,
		/// overriding what SetActiveMainThread applied just before. The two custom types only
		/// choose the autocannon mesh. Any other value is cast to a mesh type, which SetMeshType
		/// resolves as a custom shell model id. For example, SmallCannon gives a local scale of
		/// 0.15 × 5 = 0.75.
		/// </summary>
		protected virtual void SetupForType(SimpleProjectileType type)
		{
			switch (type)
			{
				case SimpleProjectileType.LargeCannon:
					this.SetMeshType(enumProjectileMeshType.cannonball);
					this.SetProjectileScale(0.3f);
					this._waterInteraction.SplashSize = 200;
					this.SetTrailColour(Color.white);
					break;
				case SimpleProjectileType.SmallCannon:
					this.SetMeshType(enumProjectileMeshType.cannonball);
					this.SetProjectileScale(0.15f);
					this._waterInteraction.SplashSize = 100;
					this.SetTrailColour(Color.white);
					break;
				case SimpleProjectileType.Smg:
					this.SetMeshType(enumProjectileMeshType.cannonball);
					this.SetProjectileScale(0.05f);
					this._waterInteraction.SplashSize = 15;
					this.SetTrailColour(Color.white);
					break;
				case SimpleProjectileType.Autocannon:
					this.SetMeshType(enumProjectileMeshType.autocannonshell);
					this.SetProjectileScale(2f);
					this._waterInteraction.SplashSize = 0;
					this.SetTrailColour(Color.yellow);
					break;

				case SimpleProjectileType.CustomShell:
					this.SetMeshType(enumProjectileMeshType.autocannonshell);
					break;
				case SimpleProjectileType.CustomCannonBall:
					this.SetMeshType(enumProjectileMeshType.autocannonshell);
					break;
				default:
					this.SetMeshType((enumProjectileMeshType) type);
					break;
			}
		}

		public IPool Pool { get; set; }
		public int IndexInPool { get; set; }
		public float LifeTime { get; set; }

		public LifeCycleTracker LifeCycleTracker { get; private set; }
		public int Priority { get; set; }

		public ObjectInteractionWithWater WaterInteraction
		{
			get
			{
				return this._waterInteraction;
			}
		}

		/// <summary>
		/// Runs once from the base Awake. It caches the renderer parts and starts hidden and
		/// inactive. It then builds the impact state and casting system and wires the two fuse
		/// callbacks, so ActivateHere and SetMeshType must not be called before it.
		/// </summary>
		protected override void StartFlowDown()
		{
			base.IsActive = false;
			this.MF = base.transform.GetComponent<MeshFilter>();
			this.MR = base.transform.GetComponent<MeshRenderer>();
			this._defaultMaterial = this.MR.sharedMaterial;
			base.gameObject.SetActive(false);
			this.LifeCycleTracker = new LifeCycleTracker(this);

			this._pState = new ProjectileImpactState(0, 0, Vector3.one);
			this._casting = new ProjectileCastingSystem();
			this._casting.DamageSystem = new ProjectileDamage();
			this._casting.DamageSystem.fnPenDepth = PenetrationDepthIsNow;
			this._casting.fnInertialFusing = InertialFuse;
		}

		/// <summary>
		/// Also stores the material as the default, so a later SetNewMaterial(null) restores this
		/// one rather than the prefab's.
		/// </summary>
		public void SetMaterial(Material materialToSet)
		{
			this.MR.sharedMaterial = materialToSet;
			this._defaultMaterial = this.MR.sharedMaterial;
		}

		public void TurnTrailOff()
		{
			this.TrailWrapper.On = false;
		}

		// Activate and deactivate must happen on the main thread, and be delayed if required.

		public void ActivateHere(Vector3 position, Vector3 velocityVector, float kineticDamage, float armourPiercing, float diameter, float trailTime,
		                         Vector3 trailColor, float lifeTime, SimpleProjectileType type, int priority = 0)
		{
			if (this.IsActive)
			{
				this.Deactivate(false);
			}

			// Only the state fields that can be read off-thread are set here; mesh, trail and
			// GameObject changes go through the main-thread dispatch below.
			this._pState.Reset(kineticDamage, armourPiercing, velocityVector);

			this.AnyThreadPositionSet(position);
			this.AnyThreadRotationSet(Quaternion.LookRotation(velocityVector));
			this.Priority = priority;

			this.IsActive = true;
			this.TimeOfFiring.Now();
			this.LifeTime = lifeTime;

			// Speed is taken from the velocity now, and the trail colour gets an alpha of 1 from
			// Unity's three-component Color constructor.
			GameEvents.Callbacks.DispatchToMainThread(() =>
			                                          {
				                                          this.SetActiveMainThread(type, diameter, trailTime, new Color(trailColor.x, trailColor.y, trailColor.z), velocityVector.magnitude);
			                                          });
		}

		/// <summary>
		/// Bullet, shotgun, burst and autocannon keep their scale and only get a speed-based trail
		/// time. Other types apply the diameter, water drag and a splash size of diameter × 100.
		/// For example, diameter 0.15 gives drag 0.5 and splash 15, and diameter 0.3 gives drag 0.2
		/// and splash 30. SetupForType then runs after these and may override them.
		/// </summary>
		private void SetActiveMainThread(SimpleProjectileType type, float diameter, float trailTime, Color trailColor, float speed)
		{
			switch (type)
			{
				case SimpleProjectileType.Bullet:
				case SimpleProjectileType.Shotgun:
				case SimpleProjectileType.Burst:
				case SimpleProjectileType.Autocannon:
					this.SetTrailTime(SharedWeaponConstants.GetShellTrailTime(speed));
					break;

				default:
					this.SetProjectileDiameter(diameter);
					this._waterInteraction.Reset(diameter < 0.2f ? 0.5f : 0.2f, (int) (diameter * 100));
					this.SetTrailColour(trailColor);
					this.SetTrailTime(SharedWeaponConstants.GetShellTrailTime(speed));

					break;
			}

			this.SetupForType(type);
			base.gameObject.SetActive(true);

			// The old line is cleared before the trail time is applied so the reused trail does
			// not streak from the previous life's last position.
			this.TrailWrapper.ClearLine();
			this.TrailWrapper.Time = this.TRtime * (ProfileManager.Instance.GetModule<MPerformance>().TrailLengthFactor);
		}

		/// <summary>
		/// On a Networked game, only a call with serverToClient set takes effect; otherwise the
		/// server's RPC decides when the shell ends. LifeTime is reset to 10 and the mesh type to
		/// unset, ready for the next ActivateHere.
		/// </summary>
		public void Deactivate(bool serverToClient)
		{
			if (Net.NetworkType != NetworkType.Networked || serverToClient)
			{
				this.LifeCycleTracker.IncrementIteration();
				this._meshType = enumProjectileMeshType.unset;
				this.IsActive = false;
				this.LifeTime = 10.0f;

				GameEvents.Callbacks.DispatchToMainThread(this.SetInactiveFromMainThread);
			}
		}

		/// <summary>
		/// Re-checks IsActive because ActivateHere may have reused the projectile between the
		/// dispatch and this call. The server then tells clients which pool index to hide.
		/// </summary>
		private void SetInactiveFromMainThread()
		{
			if (!this.IsActive)
			{
				this.TrailWrapper.ClearLine();

				if (Net.IsServer)
					InstantComs.GetSingleton()
					           .SendRpc(new RpcRequest(n => ServerOutgoingRpcs.DeactivateProjectile(n, this.IndexInPool, ProjectilePoolType.Simple)));

				base.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Keeps Run from entering RunInternal while an earlier run on the same projectile has not
		/// finished.
		/// </summary>
		private readonly JoinedLatchPrecise _joinedLatch = new JoinedLatchPrecise();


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
					// Finished is in a finally block so an exception in RunInternal does not leave
					// the latch joined and stop all later runs.
					this._joinedLatch.Finished();
				}
			}
		}

		/// <summary>
		/// Queue of collision and skim updates that UpdateClientsWithStateAfterCollision fills for
		/// sending to clients.
		/// </summary>
		private readonly ProjectileUpdateCallback _updateCallback = new ProjectileUpdateCallback();


		private void RunInternal()
		{
			if (this.IsActive)
			{
				if (Net.NetworkType != NetworkType.Networked)
				{
					// Expiry happens only off a Networked game. A shell ends once it outlives
					// LifeTime or its kinetic damage falls to 1 or below.
					if (this.FlightTime > this.LifeTime || this._pState.KineticDamage <= 1f)
					{
						this.Deactivate(false);
						return;
					}
				}

				// The gunner is copied into the impact state before moving so that damage dealt
				// during the cast is logged against it.
				this._pState.Gunner = this.Gunner;
				this.MoveProjectile();
				var velocityVector = this._pState.VelocityVector;

				// Velocity goes through a local because the water check takes it by ref. The
				// result is written back to the state even when no skim happened.
				if (this._waterInteraction.OtherStuff(this.SafePosition, ref velocityVector))
				{
					this.UpdateClientsWithStateAfterCollision(ProjectileUpdateType.WaterSkim);
				}

				this._pState.VelocityVector = velocityVector;

				// Clients never run the ground check; the server's deactivation RPC ends the shell
				// for them.
				if (!Net.IsClient)
				{
					if (this._groundHitChecker.GroundHitCheck(this.SafePosition))
					{
						this.Deactivate(false);
					}
				}
			}
		}

		public void SetExplosiveStats(float damage, float radius)
		{
			this._pState.ExplosiveDamage = damage;
			this._pState.ExplosiveRadius = radius;
		}

		public void SetEmpStats(float damage)
		{
			this._pState.EmpDamage = damage;
		}

		public void SetFragmentStats(int fragmentCount)
		{
			this._pState.FragCount = fragmentCount;
		}

		public void SetProjectileScale(Vector3 v)
		{
			base.transform.localScale = v;
		}

		/// <summary>
		/// Scales uniformly by five times the argument, so 0.3 gives a local scale of 1.5 on each
		/// axis.
		/// </summary>
		public void SetProjectileScale(float n)
		{
			n *= 5f;
			base.transform.localScale = new Vector3(n, n, n);
		}

		/// <summary>
		/// Does nothing when the type is unchanged, so the mesh and material are not reloaded each
		/// activation. Types past the built-in ones look up a custom shell model and fall back to
		/// the autocannon mesh with the default material if none exists.
		/// </summary>
		public void SetMeshType(enumProjectileMeshType type)
		{
			if (this._meshType != type)
			{
				this._meshType = type;

				switch (type)
				{
					case enumProjectileMeshType.cannonball:
						this.MF.mesh = R_Projectiles.meshCannonBall.Get().GetMesh();
						this.SetNewMaterial(null);
						break;
					case enumProjectileMeshType.autocannonshell:
						this.MF.mesh = R_Projectiles.meshAutocannonShell.Get().GetMesh();
						this.SetNewMaterial(null);
						break;
					case enumProjectileMeshType.unset:
						this.SetNewMaterial(null);
						break;
					default:
						var shellModel = CustomShellModel.GetCustomShellModel((int) type);
						if (shellModel != null)
						{
							this.MF.mesh = shellModel.MeshDef.SafeMesh.GetMesh();
							this.SetNewMaterial(shellModel.MaterialDef);
						}
						else
						{
							this.MF.mesh = R_Projectiles.meshAutocannonShell.Get().GetMesh();
							this.SetNewMaterial(null);
						}
						break;
				}
			}
		}

		/// <summary>
		/// A custom material is used only when the definition and its Material are both present.
		/// Otherwise the default is restored, and only if a custom one is currently applied.
		/// </summary>
		private void SetNewMaterial(Modding.Types.MaterialDefinition materialToSet)
		{
			if (materialToSet != null && null != materialToSet.Material)
			{
				this.MR.sharedMaterial = materialToSet.Material;
				this._isCustomMaterial = true;
			}
			else
			{
				if (this._isCustomMaterial)
				{
					this.MR.sharedMaterial = this._defaultMaterial;
					this._isCustomMaterial = false;
				}
			}
		}

		public void SetProjectileDiameter(float n)
		{
			if (n != base.transform.localScale.x)
				this.SetProjectileScale(n);
		}

		public void SetTrailColour(Color color)
		{
			this.TrailWrapper.Color = color;
		}

		public void SetArmourPiercingStats(float ap)
		{
			this._pState.ArmourPiercing = ap;
		}

		/// <summary>
		/// White counts as no colour yet, so the first added colour replaces it. Later ones add all
		/// four channels, so red (1,0,0,1) plus blue (0,0,1,1) gives (1,0,1,2).
		/// </summary>
		public void AddTrailColour(Color color)
		{
			var col = this.TrailWrapper.Color;
			if (col != Color.white)
			{
				col += color;
			}
			else
			{
				col = color;
			}

			this.TrailWrapper.Color = col;
		}

		public void SetTrailTime(float t)
		{
			this.TRtime = t;
		}

		public void IncreaseTrailTime(float t)
		{
			this.TRtime += t;
		}

		/// <summary>
		/// Gravity is added to velocity first, and the step then uses the updated velocity. For
		/// example, with dt 0.025, velocity (0,0,400) and gravity (0,-9.81,0), velocity becomes
		/// (0,-0.245,400) and the step is about (0,-0.0061,10), a distance of about 10.
		/// FrameStartVelocity keeps this value before the cast can change VelocityVector, and
		/// Explode uses it to aim fragments.
		/// </summary>
		public void MoveProjectile()
		{
			var dt = GameTimer.Instance.FixedDeltaTimeCache;
			var start = this.SafePosition;

			var g = StaticPhysics.GetGravityForAltitude(start.y);

			this._pState.VelocityVector += g * dt;
			this._pState.FrameStartVelocity = this._pState.VelocityVector;
			var vel = this._pState.FrameStartVelocity * dt;
			var end = start + vel;

			var dist = vel.magnitude;

			this._groundHitChecker.DistanceSinceGroundCheck += dist;
			// A zero-length step ends the shell; this also keeps the direction below from dividing
			// by zero.
			if (dist <= 0.0f)
			{
				this.Deactivate(false);
				return;
			}

			var direction = vel / dist;

			// Only off a Networked game is the step cast against constructs and missiles. The cast
			// can request deactivation, and a ricochet is reported to clients.
			if (Net.NetworkType != NetworkType.Networked)
			{
				this._casting.InteractWithMissilesAndCrams = this.InteractWithMissiles;
				var results = this._casting.CastMe(this._pState,
				                                   this,
				                                   end,
				                                   start,
				                                   direction,
				                                   dist,
				                                   this._pState.VelocityVector);

				if (results == ProjectileUpdateType.Deactivate)
				{
					this.Deactivate(false);
				}
				else if (results == ProjectileUpdateType.Ricochet)
				{
					this.UpdateClientsWithStateAfterCollision(results);
				}

				// The fusing state gets position, velocity, time since first surface and flight
				// time. When it returns an explosion point, the shell deactivates only if Explode
				// actually produced an effect.
				if (this._pState.Fusing.TryInterpolateExplosionPosition(this.SafePosition,
				                                                        this._pState.VelocityVector,
				                                                        this._pState.TimeSinceFirstSurface,
				                                                        this.TimeOfFiring.Since,
				                                                        out var pos))
				{
					if (this.Explode(null, null, () => pos)) this.Deactivate(false);
				}
			}
			else
			{
				// On a Networked game, the projectile only moves its transform along the step;
				// hits are not cast here.
				this.RequestPositionShift(end, start);
				this.AnyThreadRotationSet(Quaternion.LookRotation(direction));
			}
		}

		/// <summary>
		/// Queued only on the server and only while active, so late collisions after deactivation
		/// send nothing.
		/// </summary>
		public void UpdateClientsWithStateAfterCollision(ProjectileUpdateType type)
		{
			if (Net.IsServer && this.IsActive)
			{
				this._updateCallback.Enqueue(this.IndexInPool, this.SafePosition, this._pState.VelocityVector, type, ProjectilePoolType.Simple);
			}
		}

		/// <summary>
		/// Sent from server to client on projectile update.
		/// </summary>
		public void Client_ProjectileStateUpdate(Vector3 p, Vector3 v, ProjectileUpdateType type)
		{
			this.MainThreadPosition = p;
			this._pState.VelocityVector = v;
			this.MainThreadRotation = Quaternion.LookRotation(this._pState.VelocityVector.normalized, Vector3.up);

			if (type == ProjectileUpdateType.Ricochet)
			{
				this._pState.PlayCrunch(p);
				Pooler.GetPool<MetalHitPool>().ActivateHere(p, Quaternion.identity);
			}
		}

		public override IToolTip GetInfo()
		{
			// Each line past the first is added only when its stat is above zero or its fuse flag
			// is set.
			var width = 300;
			var tip = new ProTip();

			tip.Add(SeltaVel.Ui.Tips.Position.Beneath, new ProTipSegment_Text(width, _locFile.Format("Tip_KineticDamage",
			                                                                        "Kinetic damage {0} ({1} armour pierce) speed {2}m/s",
			                                                                        Mathf.Round(this._pState.KineticDamage),
			                                                                        this._pState.ArmourPiercing.R2(),
			                                                                        this._pState.VelocityVector.magnitude.R0())));

			if (this._pState.ExplosiveDamage > 0f)
			{
				tip.Add(SeltaVel.Ui.Tips.Position.Beneath, new ProTipSegment_Text(width, _locFile.Format("Tip_ExplosiveDamage",
				                                                                        "Explosive damage {0} ({1}m radius)",
				                                                                        this._pState.ExplosiveDamage.R0(),
				                                                                        this._pState.ExplosiveRadius.R1())));
			}

			if (this._pState.EmpDamage > 0f)
			{
				tip.Add(SeltaVel.Ui.Tips.Position.Beneath,
				        new ProTipSegment_Text(width, _locFile.Format("Tip_EmpDamage", "EMP damage {0}", this._pState.EmpDamage)));
			}

			if (this._pState.FragCount > 0)
			{
				tip.Add(SeltaVel.Ui.Tips.Position.Beneath, new ProTipSegment_Text(width, _locFile.Format("Tip_Fragments", "{0} fragments", this._pState.FragCount)));
			}

			if (this._pState.Fusing.UseHighAltitude)
			{
				tip.Add(SeltaVel.Ui.Tips.Position.Beneath,
				        new ProTipSegment_Text(width,
				                               _locFile.Format("Tip_HighAltitudeFuseSet",
				                                               "High altitude fuse set to {0}m",
				                                               this._pState.Fusing.HighAltitude)));
			}

			if (this._pState.Fusing.UseLowAltitude)
			{
				tip.Add(SeltaVel.Ui.Tips.Position.Beneath,
				        new ProTipSegment_Text(width,
				                               _locFile.Format("Tip_LowAltitudeFuseSet",
				                                               "Low altitude fuse set to {0}m",
				                                               this._pState.Fusing.LowAltitude)));
			}

			if (this._pState.Fusing.UseTimeDelay)
			{
				tip.Add(SeltaVel.Ui.Tips.Position.Beneath,
				        new ProTipSegment_Text(width, _locFile.Format("Tip_TimedFuseSet", "Timed fuse set to {0}s", this._pState.Fusing.TimeDelay)));
			}

			if (this._pState.Fusing.UseTimeFromFirstSurface)
			{
				tip.Add(SeltaVel.Ui.Tips.Position.Beneath,
				        new ProTipSegment_Text(width,
				                               _locFile.Format("Tip_FirstImpactTimedFuseSet",
				                                               "First impact timed fuse set to {0}s",
				                                               this._pState.Fusing.TimeFromFirstSurfaceDelay)));
			}

			if (this._pState.Fusing.UseInertial)
			{
				tip.Add(SeltaVel.Ui.Tips.Position.Beneath,
				        new ProTipSegment_Text(width,
				                               _locFile.Format("Tip_InertialFuseSet",
				                                               "Inertial fuse set to {0} degrees",
				                                               this._pState.Fusing.InertialAngle)));
			}

			if (this._pState.Fusing.UsePenetrationDepth)
			{
				tip.Add(SeltaVel.Ui.Tips.Position.Beneath,
				        new ProTipSegment_Text(width,
				                               _locFile.Format("Tip_PenetrationDepthFuseSet",
				                                               "Penetration depth fuse set to {0}m",
				                                               this._pState.Fusing.PenetrationDepth)));
			}

			return tip;
		}


		/// <summary>
		/// Returns true when any effect fired; fuse callers use that to decide whether to
		/// deactivate. Clients log an error and return false. The explosion is centred on the hit
		/// cell when both a construct and a hit exist, at the construct's origin cell when only the
		/// construct exists, and otherwise at dynamicPoint.
		/// </summary>
		private bool Explode(IAllConstructBlock C, Block B, Func<Vector3> dynamicPoint, GridCastHit hit = null)
		{
			if (Net.IsClient)
			{
				AdvLogger.LogError("Client should not be running PooledProjectile.Explode call. Returning false.");
				return false;
			}

			var anyDeaths = false;

			if (this._pState.ExplosiveDamage > 0f)
			{
				var localPos = (C != null && hit != null) ? hit.FindLocalCellForExplosion() : Vector3i.zero;
				var damageX = new ExplosionDamageDescription(this._pState.Gunner,
				                                             this._pState.ExplosiveDamage,
				                                             this._pState.ExplosiveRadius,
				                                             C != null ? C.SafeLocalToGlobal(localPos) : dynamicPoint(),
				                                             false);
				if (hit != null && hit.ConstructInvolved != null && hit.ConstructInvolved.IsMain)
				{
					damageX.MainConstruct = hit.ConstructInvolved;
					damageX.MainConstructCell = localPos;
				}

				ExplosionCreator.Explosion(C, damageX);
				anyDeaths = true;
			}

			// EMP needs both a construct and a block because it is applied at the block's local
			// position.
			if (C != null && B != null && this._pState.EmpDamage > 0f)
			{
				C.EmpRestricted.NewEmpSource(B.LocalPosition, this._pState.EmpDamage, this.Gunner);
				anyDeaths = true;
			}

			if (this._pState.FragCount > 0)
			{
				// The shared fragment config is deep-copied so scaling its damage below does not
				// change it for other shells.
				var weaponConfig = WeaponConfigurations.Fragment.DeepCopy();

				// Fragments are capped at 60, and the excess is folded into per-fragment damage.
				// For example, 90 fragments become 60 at 1.5 times the damage. The cap also
				// overwrites FragCount in the impact state.
				if (this._pState.FragCount > 60)
				{
					weaponConfig.KineticDamage *= this._pState.FragCount / 60f;
					this._pState.FragCount = 60;
				}

				var fragGenerator = new FragGenerator(dynamicPoint(),
				                                      Quaternion.LookRotation(this._pState.FrameStartVelocity, Vector3.up),
				                                      this._pState.FrameStartVelocity,
				                                      this.Gunner,
				                                      C);
				fragGenerator.CreateFrags(weaponConfig, this._pState.FragCount, 180f, 180f, int.MaxValue);
				anyDeaths = true;
			}

			return anyDeaths;
		}

		/// <summary>
		/// Measures the turn between the old and new directions in degrees. The shell explodes only
		/// when the inertial fuse is on and the turn exceeds InertialAngle, so 40° against a 30°
		/// setting fires.
		/// </summary>
		private bool InertialFuse(Func<Vector3> dynamicBeforePosition, Vector3 oldDirection, Vector3 newDirection, GridCastHit hit)
		{
			var a = Vector3.Angle(oldDirection, newDirection);

			if (a > this._pState.Fusing.InertialAngle && this._pState.Fusing.UseInertial)
			{
				return this.Explode(hit?.ConstructInvolved, null, dynamicBeforePosition, hit);
			}

			return false;
		}

		/// <summary>
		/// The shell explodes when the cast reports it has finished, or when a depth fuse is set
		/// and the depth is exceeded. It also explodes at once when neither a depth fuse nor a
		/// first-surface timer is set. With only the timer set, it returns false and leaves the
		/// timing to the fusing check in MoveProjectile. The blast point is just before the cell
		/// that was hit.
		/// </summary>
		private bool PenetrationDepthIsNow(Length depth, GridCastHit hit, bool finished, bool ricochet)
		{
			var ok = false;

			if (finished)
				ok = true;
			else if (this._pState.Fusing.UsePenetrationDepth && depth.Meters > this._pState.Fusing.PenetrationDepth)
				ok = true;
			else if (!this._pState.Fusing.UseTimeFromFirstSurface && !this._pState.Fusing.UsePenetrationDepth)
				ok = true;

			if (ok)
			{
				var c = hit.DamageableObject.GetC();
				return this.Explode(c, hit.BlockHit, () => hit.DynamicJustPriorToCellInPointGlobal, hit);
			}

			return false;
		}
	}
}
