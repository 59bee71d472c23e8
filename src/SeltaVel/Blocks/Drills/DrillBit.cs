/*
 * A drill bit deals drill damage when it touches another construct, then keeps grinding and
 * pulling toward what it hit. Contact damage takes the extra-collision route: ExtraCollisionDamage
 * hands out the node's damage and ReturnExtraCollisionDamage reports what was used back to the
 * node. Once the block is on a construct, CheckAgainForDamage runs five times a second. It damages
 * foreign colliders in a small sphere and stores the struck main construct in _c. PullVehicle runs
 * every fixed update and draws the two constructs together. _lastDamageTime links them: each hit
 * refreshes it, and after five seconds without a hit both stop and _c is cleared.
 */
using SeltaVel.Common.Colliders;
using SeltaVel.Common.Forces;
using SeltaVel.Ftd.Constructs.Modules.All.Collisions;
using SeltaVel.Ftd.Constructs.Modules.Main.PlatformPhysics;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using SeltaVel.Core.Widgets;

using UnityEngine;
using SeltaVel.Ftd.Constructs;

namespace SeltaVel.Blocks.Drills
{
	public class DrillBit : DrillMoving
	{
		public static ILocFile _locFile = Loc.GetFile("Drills_Bit");

		/// <summary>
		/// Damage most recently handed out by ExtraCollisionDamage, kept so
		/// ReturnExtraCollisionDamage can tell how much of it was used.
		/// </summary>
		private float damageOut;

		/// <summary>
		/// Main construct most recently damaged by the overlap check and the target of the pull. It
		/// is null until a hit and is reset after five quiet seconds.
		/// </summary>
		private MainConstruct _c;

		protected override int ConnectionType
		{
			get
			{
				return 3;
			}
		}
		/// <summary>
		/// Both callbacks are registered when the block joins a construct and removed when it
		/// leaves, so the scheduler never calls them for a detached bit.
		/// </summary>
		public override void StateChanged(IBlockStateChange change)
		{
			base.StateChanged(change);
			if (change.IsAvailableToConstruct)
			{
				this.MainConstruct.SchedulerRestricted.RegisterFor5PerSecond(this.CheckAgainForDamage);
				this.MainConstruct.SchedulerRestricted.RegisterForFixedUpdate(this.PullVehicle);
			}
			else if (change.IsLostToConstructOrConstructLost)
			{
				this.MainConstruct.SchedulerRestricted.UnregisterFor5PerSecond(this.CheckAgainForDamage);
				this.MainConstruct.SchedulerRestricted.UnregisterForFixedUpdate(this.PullVehicle);
			}
		}
		/// <summary>
		/// Normal collision damage is turned off, so contact damage comes only from
		/// ExtraCollisionDamage, which uses the drill node's figures.
		/// </summary>
		public override bool ShallIApplyCollisionDamage()
		{
			return false;
		}

		public override bool IsThereExtraCollisionDamage()
		{
			return this.LinkedUp;
		}

		/// <summary>
		/// Stamping the time here starts the five-second window that lets CheckAgainForDamage and
		/// PullVehicle act.
		/// </summary>
		public override Vector2 ExtraCollisionDamage(Vector3 vel)
		{
			this._lastDamageTime.Now();
			Vector2 damageAndAp = base.Node.GetDamageAndAp(this.DrillSize);
			this.damageOut = damageAndAp.x;
			return damageAndAp;
		}

		public override void ReturnExtraCollisionDamage(float f)
		{
			// Example: if 200 damage was handed out and 50 comes back, the node is told 150 was
			// absorbed.
			float absorbed = this.damageOut - f;
			base.Node.DamageAbsorbed(absorbed);
		}

		protected override void AppendToolTip(ProTip tip)
		{
			base.AppendToolTip(tip);
			if (this.LinkedUp)
			{
				Vector2 damageAndAp = base.Node.GetDamageAndAp(this.DrillSize);
				tip.Add(Position.Lower, new ProTipSegment_TextAdjustable(500, DrillBit._locFile.Format("Tip_ArmourPierce", "Damage {0}, armour pierce {1}.", new object[]
				{
				Rounding.R0(damageAndAp.x),
				Rounding.R0(damageAndAp.y)
				})));
			}
		}

		private void PullVehicle(ITimeStep obj)
		{
			// Pulling lasts only while the last hit is under five seconds old.
			bool recentlyHit = this._lastDamageTime.Since < 5f;
			if (recentlyHit)
			{
				bool targetGone = this._c == null || this._c.Destroyed;
				if (!targetGone)
				{
					Block closestBlockToGlobalPoint = this._c.AllBasics.GetClosestBlockToGlobalPoint(this.GameWorldPosition, false, 100f);
					bool foundBlock = closestBlockToGlobalPoint != null;
					if (foundBlock)
					{
						Vector3 targetBlockPosition = closestBlockToGlobalPoint.GameWorldPosition;
						Vector3 drillPosition = this.GameWorldPosition;
						Vector3 pull = targetBlockPosition - drillPosition;
						// The direction runs from the drill to the target block and is scaled to a
						// fixed magnitude of 1000. The target gets the reverse force and this
						// construct gets the forward one, so the two are drawn together.
						pull = pull.normalized * 1000f;
						ForceAtGlobalPoint pullOnTarget = ForcePools.Global.Acquire().Initialise(-pull, targetBlockPosition, enumForceType.Push);
						ForceAtGlobalPoint pullOnUs = ForcePools.Global.Acquire().Initialise(pull, drillPosition, enumForceType.Push);
						this._c.PlatformPhysics.RequestForce(pullOnTarget);
						this.MainConstruct.PlatformPhysicsRestricted.RequestForce(pullOnUs);
					}
				}
			}
			else
			{
				// With no recent hit the target is dropped, so a later hit must set it again.
				this._c = null;
			}
		}

		private void CheckAgainForDamage(ITimeStep dt)
		{
			// Extra grinding only happens inside the five-second window, so the first hit has to
			// come through ExtraCollisionDamage.
			bool recentlyHit = this._lastDamageTime.Since < 5f;
			if (recentlyHit)
			{
				bool notLinked = !this.LinkedUp;
				if (!notLinked)
				{
					bool dead = !this.IsAlive;
					if (!dead)
					{
						Vector3 gameWorldPosition = this.GameWorldPosition;
						Collider[] overlaps = UnityEngine.Physics.OverlapSphere(gameWorldPosition, this.DrillCheckAgainRadius);
						bool hitSomething = false;
						Vector2 damageAndAp = base.Node.GetDamageAndAp(this.DrillSize);
						// One damage description is shared by every collider in the sphere. The
						// loop stops once its DamagePotential falls below 1.
						KineticDamageDescription damageDescription = new KineticDamageDescription(this.MainConstruct.GunnerReward, damageAndAp.x, damageAndAp.y, false);
						Collider[] nearbyColliders = overlaps;
						for (int i = 0; i < nearbyColliders.Length; i++)
						{
							Collider collider = nearbyColliders[i];
							bool spent = damageDescription.DamagePotential < 1f;
							if (spent)
							{
								break;
							}
							// Colliders of the drill's own construct are skipped, so it never
							// grinds itself.
							bool isOurs = this.MainConstruct.IsTransformPartOfUs(collider.transform);
							if (!isOurs)
							{
								BigCollider bigCollider = collider.transform.GetComponent<BigCollider>();
								bool isBigCollider = bigCollider != null;
								if (isBigCollider)
								{
									bool isAlive = this.IsAlive;
									if (isAlive)
									{
										object allConstructClass = bigCollider.ColliderClass?.GetAllConstructClass();
										if (allConstructClass != null)
										{
											AllConstruct allConstruct = allConstructClass as AllConstruct;
											if (allConstruct != null)
											{
												this._c = allConstruct.Main;
												allConstruct.Collisions.ApplyDamageBigCollider(damageDescription, gameWorldPosition, bigCollider);
											}
										}
									}
									// Any foreign BigCollider counts as a hit and keeps the window
									// open, even one that does not resolve to an AllConstruct.
									hitSomething = true;
								}
							}
						}
						// The node is told how much potential was used. For example, starting at
						// 300 and ending at 120 reports 180 absorbed.
						base.Node.DamageAbsorbed(damageAndAp.x - damageDescription.DamagePotential);
						if (hitSomething)
						{
							this._lastDamageTime.Now();
						}
					}
				}
			}
		}

		/// <summary>
		/// Size passed to the node when it computes damage and armour pierce.
		/// </summary>
		protected int DrillSize = 0;

		/// <summary>
		/// Radius of the overlap sphere used for follow-up damage.
		/// </summary>
		protected float DrillCheckAgainRadius = 1.5f;

		public GameTime _lastDamageTime = new GameTime();
	}
}
