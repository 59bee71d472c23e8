/*
 * Base behaviour for projectiles on a threaded game object. Awake optionally attaches a global
 * positioner that calls OnFrameShift. It then wraps any trail renderer, picks a random id, caches
 * components, stamps the firing time and finally calls the StartFlowDown hook, where subclasses
 * finish their setup. It exposes position, velocity, team from the gunner and a health value that
 * ReduceHealth lowers.
 */
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Core.Widgets;
using SeltaVel.Effects.Regulation.Trails;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Ftd.Multiplayer.NetworkCommunication;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Pools
{
	public class Projectile : ThreadedGameObject, IDamageable, IProjectile, IProjectileFollow, ITransformer, IProjectileAlive
	{
		public override bool MustUpdateCacheEachFrame
		{
			get { return true; }
		}


		public virtual enumProjectileType ProjectileType
		{
			get { return enumProjectileType.NA; }
		}


		public virtual Vector3 Position
		{
			get { return this.SafePosition; }
		}


		public virtual Vector3 Forward
		{
			get { return this.SafeForward; }
		}


		public virtual Vector3 Velocity
		{
			get { return this.SafeVelocity; }
		}


		public virtual bool IsActive { get; set; } = true;

		/// <summary>
		/// IsActive as the pools' and defences' callers read it.
		/// </summary>
		public bool Active => IsActive;
		/// <summary>
		/// Time elapsed since TimeOfFiring was last stamped, which Awake and each activation reset.
		/// </summary>
		public float FlightTime => this.TimeOfFiring.Since;

		/// <summary>
		/// No gunner gives NoLinkage, so the projectile belongs to no faction.
		/// </summary>
		public ObjectId Team => this.Gunner != null ? this.Gunner.FactionId : ObjectId.NoLinkage;

		public IDamageLogger Gunner { get; protected set; }

		public ITrailWrapper TrailWrapper { get; protected set; }

		public AudioSource AudioSource { get; private set; }

		public int UniqueId { get; private set; }

		public GameTime TimeOfFiring { get; protected set; } = new GameTime();
		public float Length { get; protected set; }
		public float Diameter { get; protected set; }
		public float WaterLevel { get; protected set; }
		public float ActiveDetectionRange { get; set; }
		public float PassiveDetectionRange { get; set; }
		public float Armor => SharedWeaponConstants.ProjectileArmor;
		public float DefenseDamageLocked { get; set; }
		public virtual float Health { get; protected set; } = 1f;

		public float InterceptorDamageTaken { get; set; } = 1f;
		public NetworkInterp NI = new NetworkInterp {v_extrapIndex = 0};

		public bool RequireRaycastForExplosion { get; } = false;

		Transform IDamageable.transform => base.transform;

		public virtual void OnFrameShift()
		{
		}

		public virtual bool CreateGlobalPositioner => true;

		public override void Awake()
		{
			base.Awake();

			if (this.CreateGlobalPositioner)
			{
				base.SetFrame(new GlobalPositionFromTransform(PlanetList.MainFrame, base.transform));
				base.GlobalPosition.RegisterForOnShiftedEvent(this.OnFrameShift);
			}

			this.WrapTrail();
			this.UniqueId = Aux.Rnd.Next(0, int.MaxValue);
			base.Rigidbody = base.GetComponent<Rigidbody>();
			this.AudioSource = base.transform.GetComponent<AudioSource>();
			this.TimeOfFiring.Now();
			// Called last so subclasses can rely on the trail wrapper, rigidbody, audio source and
			// positioner already being set.
			this.StartFlowDown();
		}

		protected virtual void WrapTrail()
		{
			if (base.GetComponent<TrailRenderer>())
			{
				this.TrailWrapper = new TrailWrapper(base.GetComponent<TrailRenderer>());
			}
		}

		protected virtual void StartFlowDown()
		{
		}

		/// <summary>
		/// A null gunner is kept but logged as a warning.
		/// </summary>
		public virtual void SetGunner(IDamageLogger gunner)
		{
			this.Gunner = gunner;

			if (gunner == null)
			{
				AdvLogger.LogWarning("No gunner!");
			}
		}

		public virtual IToolTip GetInfo()
		{
			return new ProTip();
		}

		public virtual AllConstruct GetC()
		{
			return null;
		}

		public virtual void ApplyDamage(IDamageDescription damage)
		{
		}

		/// <summary>
		/// Explosions have their potential scaled by the CIWS multiplier, are computed against an
		/// armour of 1 and then have the original potential restored. Kinetic damage is scaled,
		/// computed against the projectile armour, and whatever potential remains is divided back
		/// to unscaled units, clamped at zero. Other damage types use the raw potential and armour.
		/// </summary>
		public void ReduceHealth(IDamageDescription damage)
		{
			if (damage.IsExplosion)
			{
				var b = damage.DamagePotential;
				damage.DamagePotential *= MissileConstants.CiwsDamageMultiplier;
				this.Health -= SimpleDamageHelper.SimpleCalculateDamage(damage, 1f, this.Health, DamageType.Explosive);
				damage.DamagePotential = b;
			}
			else if (damage.DamageType == DamageType.Kinetic)
			{
				damage.DamagePotential *= MissileConstants.CiwsDamageMultiplier;
				this.Health -= SimpleDamageHelper.SimpleCalculateDamage(damage, this.Armor, this.Health);
				damage.DamagePotential = Mathf.Max(0f, damage.DamagePotential / MissileConstants.CiwsDamageMultiplier);
			}
			else
			{
				this.Health -= SimpleDamageHelper.SimpleCalculateDamage(damage, this.Armor, this.Health);
			}
		}
	}
}
