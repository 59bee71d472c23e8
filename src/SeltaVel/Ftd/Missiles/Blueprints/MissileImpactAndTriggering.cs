/*
 * Decides when a missile detonates and deals its impact damage. The constructor picks the
 * interceptor, altitude fuse and safety fuse out of the blueprint's components. Callers then run
 * CheckFuse, CheckSelfDestructTimer and GridCastTrigger, while physics contacts arrive through
 * OnCollision. GridCastTrigger sweeps construct grids along the path the missile covered since the
 * previous call, and HandleHits watches the launching construct until the missile leaves its
 * bounds. Both the sweep and the collision paths end in ThumpAndExplode, which deals kinetic
 * damage scaled by relative speed and then calls the explosion handler.
 */
using SeltaVel.Common.Colliders;
using SeltaVel.Core;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Unity;
using SeltaVel.Ftd.Avatar.Movement;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Ftd.Missiles.Components;
using SeltaVel.GridCasts;
using SeltaVel.GridCasts.Interfaces;
using SeltaVel.Profiling;
using UnityEngine;

namespace SeltaVel.Ftd.Missiles.Blueprints
{
	public class MissileImpactAndTriggering
	{
		private Missile _missile;

		public MissileAltitudeFuse ProxyFuse { get; }

		public MissileFuseSafety SafetyFuse { get; }

		/// <summary>
		/// Reused by every cast in this class, with each cast preceded by its own Setup call.
		/// </summary>
		private readonly GridCasting _ourGridCaster = new GridCasting();

		private MissileInterceptor _interceptor;

		/// <summary>
		/// True until the first GridCastTrigger call, which only records the tail position because
		/// there is no earlier position to sweep from.
		/// </summary>
		private bool _isFirstFrame;

		/// <summary>
		/// Tail position at the previous GridCastTrigger call, used as the start of the next swept
		/// path.
		/// </summary>
		private Vector3 _lastTailPosition;

		/// <summary>
		/// Construct that owns the launch pad, captured at construction; OnCollision ignores it,
		/// and HandleHits handles it separately until the missile has cleared it.
		/// </summary>
		private IMainConstructBlock _mainConstruct;

		public MissileImpactAndTriggering(Missile missile)
		{
			_missile = missile;
			_isFirstFrame = true;
			_mainConstruct = _missile.LaunchPad.MainConstruct;
			// If a type appears more than once, only its last component is kept; a missing type
			// leaves its field null, which the null checks below rely on.
			foreach (MissileComponent component in _missile.Blueprint.Components)
			{
				switch (component.componentType)
				{
				case enumMissileComponentType.Interceptor:
					_interceptor = (MissileInterceptor)component;
					break;
				case enumMissileComponentType.AltitudeFuse:
					ProxyFuse = (MissileAltitudeFuse)component;
					break;
				case enumMissileComponentType.Safety:
					SafetyFuse = (MissileFuseSafety)component;
					break;
				}
			}
		}

		/// <summary>
		/// With no safety fuse every collider passes; otherwise the fuse decides, and a false
		/// result makes OnCollision ignore the contact.
		/// </summary>
		public bool CheckSafety(Transform col)
		{
			if (SafetyFuse != null)
			{
				return SafetyFuse.CheckCollider(col);
			}
			return true;
		}

		/// <summary>
		/// A null block is treated like a missing fuse and passes.
		/// </summary>
		public bool CheckSafety(Block b)
		{
			if (SafetyFuse != null && b != null)
			{
				return SafetyFuse.CheckCollider(b);
			}
			return true;
		}

		public void InterceptorDistanceTrigger()
		{
			_interceptor?.DistanceTrigger();
		}

		/// <summary>
		/// Detonates at once when the altitude fuse's Run returns true; without that component
		/// nothing happens.
		/// </summary>
		public void CheckFuse()
		{
			if (ProxyFuse != null)
			{
				if ((P.Active)) AbstractModule<MissileProfiler>.Instance.Fusing.Start();
				if (ProxyFuse.Run())
				{
					_missile.ExplosionHandler.ExplodeNow();
				}
				if ((P.Active)) AbstractModule<MissileProfiler>.Instance.Fusing.Finish();
			}
		}

		/// <summary>
		/// Strictly greater: with a lifetime of 20, the first check after 20 detonates, but a check
		/// at exactly 20 does not.
		/// </summary>
		public void CheckSelfDestructTimer()
		{
			if (_missile.FlightTime > _missile.Blueprint.LifeTime)
			{
				_missile.ExplosionHandler.ExplodeNow();
			}
		}

		public void OnCollision(Collision collision)
		{
			Transform transform = collision.transform;
			// Contacts are ignored before the missile clears its own vehicle, on network clients,
			// against other missiles or projectiles, and when the safety fuse rejects the
			// collider.
			if (!_missile.HasClearedVehicle || Net.IsClient || transform.gameObject.IsLayer(Layers.MissileLayer) || transform.CompareTag("Projectile") || !CheckSafety(transform))
			{
				return;
			}
			if (collision.collider.CompareTag("ConstructableCollider"))
			{
				BigCollider bigCollider = collision.collider.GetComponent<BigCollider>();
				// The pattern match casts and null-checks in one step; any construct whose Main
				// has the launcher's UniqueId is skipped.
				if (bigCollider != null && bigCollider.ColliderClass.GetAllConstructClass() is AllConstruct allConstruct && allConstruct.Main.UniqueId != _mainConstruct.UniqueId)
				{
					ThumpAndExplode(allConstruct, collision.contacts[0].point, (_missile.Velocity - allConstruct.Velocity).magnitude);
				}
			}
			else if (transform.CompareTag("Balloon"))
			{
				HotAirBalloon balloon = transform.GetComponent<HotAirBalloon>();
				if (balloon != null)
				{
					// Balloon thump uses the missile's own speed, not speed relative to the
					// balloon.
					balloon.ApplyDamage(new KineticDamageDescription(_missile.Gunner, _missile.Speed * _missile.Blueprint.Warheads.ThumpPerMs * _missile.GetHealthDependency(HealthDependency.Damage), _missile.Blueprint.Warheads.ThumpAP, false));
					_missile.ExplosionHandler.ExplodeNow();
				}
			}
		}

		public void GridCastTrigger()
		{
			if ((P.Active)) AbstractModule<MissileProfiler>.Instance.GridCasting.Start();
			if (_isFirstFrame)
			{
				_isFirstFrame = false;
			}
			else if (!HandleHits(_lastTailPosition))
			{
				_missile.HasClearedVehicle = true;
			}
			// Stored after the sweep, so the next call's path starts where this one ended.
			_lastTailPosition = _missile.TailPosition;
			if ((P.Active)) AbstractModule<MissileProfiler>.Instance.GridCasting.Finish();
		}

		/// <summary>
		/// Returns whether the launching construct was examined this call.
		/// </summary>
		protected bool HandleHits(Vector3 lastTailPosition)
		{
			float speed = 0f;
			IAllConstructBlock allConstructBlock = null;
			Block block = null;
			Vector3 localHit = new Vector3(-1f, -1f, -1f);
			bool checkedOwnConstruct = false;
			// A hit on another construct breaks out of the loop; a hit on the launcher does not,
			// so a later construct's hit replaces it.
			foreach (MainConstruct constructable in StaticConstructablesManager.constructables)
			{
				if (!_missile.HasClearedVehicle && _mainConstruct == constructable)
				{
					checkedOwnConstruct = true;
					// Both nose and tail must be outside the launcher's bounds (0.5 margin) before
					// the missile counts as clear.
					if (!constructable.AABB.Contains(_missile.TailPosition, 0.5f) && !constructable.AABB.Contains(_missile.NosePosition, 0.5f))
					{
						_missile.HasClearedVehicle = true;
						continue;
					}
					// A forward cast from the nose runs only for forward launches faster than 75
					// both absolutely and relative to the launcher's rigidbody; otherwise nearby
					// colliders are probed instead.
					float minimumCastSpeed = 75f;
					if (_missile.IsForwardLaunched && _missile.Speed > minimumCastSpeed && (_missile.Velocity - _mainConstruct.PlatformPhysicsRestricted.GetRigidbody().velocity).magnitude > minimumCastSpeed)
					{
						_ourGridCaster.Setup(_missile.NosePosition, _missile.Velocity, _missile.Speed);
						GridCastReturn gridCastReturn = _ourGridCaster.OneConstruct(constructable);
						if (gridCastReturn.HitSomething)
						{
							block = gridCastReturn.FirstHit.BlockHit;
							// The missile's own launch block is skipped: block stays set to it,
							// but allConstructBlock stays null, so no explosion follows unless
							// another construct hits.
							if (block is MissileBlockComponent && ((MissileBlockComponent)block).Node == _missile.MissileNode)
							{
								continue;
							}
							localHit = gridCastReturn.FirstHit.JustPriorToCellInPointLocal;
							allConstructBlock = gridCastReturn.FirstHit.ConstructInvolved;
							speed = (_missile.Velocity - constructable.Velocity).magnitude;
							gridCastReturn.FinishedWithForNow();
						}
					}
					else
					{
						// Probe length covers one fixed step of travel plus 5; e.g. speed 40 with
						// a 0.02 step gives 5 + ceil(0.8) = 6.
						float offset = 5f + Mathf.Ceil(_missile.Speed * GameTimer.Instance.FixedDeltaTimeCache);
						// The probes start at the nose, half a unit behind it and at the tail;
						// their results are discarded and only their side effect on the launcher's
						// avatar colliders matters.
						CheckNearbyColliders(_missile.NosePosition, offset);
						CheckNearbyColliders(_missile.NosePosition - _missile.Forward * 0.5f, offset);
						CheckNearbyColliders(_missile.TailPosition, offset);
					}
				}
				else
				{
					// Constructs whose bounds, widened by 5 plus the missile length, don't contain
					// the nose are skipped before any grid cast.
					if (!constructable.AABB.Contains(_missile.NosePosition, 5f + _missile.Length))
					{
						continue;
					}
					GridCastReturn constructHit = GetConstructHit(constructable, lastTailPosition);
					if (constructHit.HitSomething)
					{
						localHit = constructHit.FirstHit.JustPriorToCellInPointLocal;
						block = constructHit.FirstHit.BlockHit;
						allConstructBlock = constructHit.FirstHit.ConstructInvolved;
						constructHit.FinishedWithForNow();
						// Relative speed is tail displacement over one fixed step minus the
						// construct's velocity; e.g. a tail that moved 4 in 0.02 (200) beside a
						// construct moving 50 the same way gives 150.
						speed = ((_missile.TailPosition - lastTailPosition) / Time.fixedDeltaTime - constructable.Velocity).magnitude;
						break;
					}
				}
			}
			// Clients never apply the hit.
			if (allConstructBlock != null && !Net.IsClient)
			{
				ThumpAndExplode(allConstructBlock, localHit, speed, block);
			}
			// The shared caster's hits are released whatever the outcome.
			_ourGridCaster.Hits.FinishedWithForNow();
			return checkedOwnConstruct;
		}

		/// <summary>
		/// Casts along the velocity for offset units against the launcher alone; on a hit it
		/// activates avatar colliders around the point just before the hit cell and returns true.
		/// </summary>
		protected bool CheckNearbyColliders(Vector3 startPosition, float offset)
		{
			_ourGridCaster.Setup(startPosition, _missile.Velocity, offset);
			GridCastReturn gridCastReturn = _ourGridCaster.GridCastOneConstructables(_mainConstruct);
			if (gridCastReturn.HitSomething)
			{
				AvatarColliderGenerator.ActivateFor(_mainConstruct, gridCastReturn.FirstHit.DynamicJustPriorToCellInPointGlobal, 3);
				gridCastReturn.FinishedWithForNow();
				return true;
			}
			gridCastReturn.FinishedWithForNow();
			return false;
		}

		/// <summary>
		/// Builds the swept path in the construct's frame: nose movement since the last tail
		/// position, minus the construct's own movement over one fixed step. E.g. the nose moved
		/// (0,0,10) while the construct moved (0,0,4): the cast covers 6 units ending at the nose.
		/// </summary>
		protected GridCastReturn GetConstructHit(MainConstruct construct, Vector3 lastTailPosition)
		{
			Vector3 direction = _missile.NosePosition - lastTailPosition;
			Vector3 relativeMovement = direction - construct.Velocity * Time.fixedDeltaTime;
			Vector3 startPosition = _missile.NosePosition - relativeMovement;
			_ourGridCaster.Setup(startPosition, relativeMovement, relativeMovement.magnitude);
			return _ourGridCaster.OneConstruct(construct);
		}

		/// <summary>
		/// Takes a global contact point and damages the block nearest to it, doing nothing if there
		/// is none. Thump is ThumpPerMs × speed × the damage health factor; e.g. 0.5 × 200 × 1 =
		/// 100.
		/// </summary>
		protected void ThumpAndExplode(IAllConstructBlock construct, Vector3 contactPoint, float speed)
		{
			Block closestBlockToGlobalPoint = construct.AllBasicsRestricted.GetClosestBlockToGlobalPoint(contactPoint);
			if (closestBlockToGlobalPoint != null)
			{
				// Fire is suppressed when the safety fuse rejects the block or the missile has not
				// yet cleared its launcher.
				bool bombsDontEmitFire = !CheckSafety(closestBlockToGlobalPoint) || !_missile.HasClearedVehicle;
				float damageThump = _missile.Blueprint.Warheads.ThumpPerMs * speed * _missile.GetHealthDependency(HealthDependency.Damage);
				float thumpAp = _missile.Blueprint.Warheads.ThumpAP;
				KineticDamageDescription kineticDamageDescription = new KineticDamageDescription(_missile.Gunner, damageThump, thumpAp, true);
				// Despite the name, this is a global point one unit back from the contact along
				// the relative velocity, converted to local coordinates on the next line.
				Vector3 localHit = contactPoint - (_missile.Velocity - ((ICastableParent)construct).Velocity).normalized;
				Vector3 localPoint = construct.SafeGlobalToLocal(localHit);
				construct.CollisionsRestricted.ApplyDamageBlock(kineticDamageDescription, closestBlockToGlobalPoint);
				_missile.MoveNoseIntoPosition(contactPoint);
				_missile.ExplosionHandler.ExplodeNow(construct, localPoint, localHit, bombsDontEmitFire);
			}
		}

		/// <summary>
		/// Grid-cast variant: the hit block and a local point are already known, so the global
		/// point is derived from the local one instead of searched for.
		/// </summary>
		protected void ThumpAndExplode(IAllConstructBlock construct, Vector3 localContactPoint, float speed, Block block)
		{
			bool bombsDontEmitFire = !CheckSafety(block) || !_missile.HasClearedVehicle;
			float damageThump = _missile.Blueprint.Warheads.ThumpPerMs * speed * _missile.GetHealthDependency(HealthDependency.Damage);
			float thumpAp = _missile.Blueprint.Warheads.ThumpAP;
			KineticDamageDescription kineticDamageDescription = new KineticDamageDescription(_missile.Gunner, damageThump, thumpAp, true);
			Vector3 contactPoint = construct.SafeLocalToGlobal(localContactPoint);
			construct.CollisionsRestricted.ApplyDamageBlock(kineticDamageDescription, block);
			_missile.MoveNoseIntoPosition(contactPoint);
			_missile.ExplosionHandler.ExplodeNow(construct, localContactPoint, contactPoint, bombsDontEmitFire);
		}
	}
}
