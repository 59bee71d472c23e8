using SeltaVel.Core.Pooling;
using SeltaVel.Core.Widgets;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.GridCasts;
using SeltaVel.Modding;
using UnityEngine;

namespace SeltaVel.Ftd.Game.Pools
{
	/// <summary>
	/// The state of one shell in flight that its impacts read and change: the damage it still
	/// carries, its velocity, its payloads and fuses, and what the last cast left behind.
	/// </summary>
	public class ProjectileImpactState
	{
		private readonly GameTime _firstSurface = new GameTime();

		public ProjectileImpactState(float kineticDamage, float armourPiercing, Vector3 velocityVector, IDamageLogger gunner = null)
		{
			Reset(kineticDamage, armourPiercing, velocityVector, gunner);
		}

		/// <summary>Kinetic damage still carried; each block struck takes its share off.</summary>
		public float KineticDamage { get; set; }

		public float ArmourPiercing { get; set; }

		public Vector3 VelocityVector { get; set; }

		/// <summary>The velocity at the start of this step, before any impact changed it.</summary>
		public Vector3 FrameStartVelocity { get; set; }

		public IDamageLogger Gunner { get; set; }

		public float ExplosiveDamage { get; set; }

		public float ExplosiveRadius { get; set; }

		public float EmpDamage { get; set; }

		public int FragCount { get; set; }

		public float FragDamage { get; set; }

		public float FragAngle { get; set; }

		/// <summary>Kinetic damage is applied as impact damage: no armour stacking, no angle.</summary>
		public bool ApplyAsMeleeDamage { get; set; }

		/// <summary>Force pushed onto the vehicle struck (graviton ram); 0 for none.</summary>
		public float GravitonForce { get; set; }

		/// <summary>Added to the roll against a shield's reflection chance; 1 always pierces.</summary>
		public float ShieldPiercing { get; set; }

		public ProjectileFusing Fusing { get; } = new ProjectileFusing();

		/// <summary>Inside or outside a construct at the end of the last cast, carried to the next.</summary>
		public BarrierCondition BarrierCondition { get; set; }

		/// <summary>The object just struck, skipped by the next cast so a ricochet does not hit it again.</summary>
		public IDamageable DontHitAgain { get; set; }

		/// <summary>Set once the shell is spent or has detonated in an impact.</summary>
		public bool ProjectileFinished { get; set; }

		/// <summary>Metres travelled inside blocks since the first surface.</summary>
		public float PenetrationDepthSoFar { get; set; }

		/// <summary>Seconds since the first surface was struck, or -1 while none has been.</summary>
		public float TimeSinceFirstSurface => _firstSurface.HasBeenSet() ? _firstSurface.Since : -1f;

		public bool HasHitSurface => _firstSurface.HasBeenSet();

		public void FirstSurfaceHit()
		{
			if (!_firstSurface.HasBeenSet())
			{
				_firstSurface.Now();
			}
		}

		/// <summary>
		/// Readies the state for a new shot: payloads, fuses and impact records are cleared; the
		/// firing piece sets payloads and fuses afterwards.
		/// </summary>
		public void Reset(float kineticDamage, float armourPiercing, Vector3 velocityVector, IDamageLogger gunner = null)
		{
			KineticDamage = kineticDamage;
			ArmourPiercing = armourPiercing;
			VelocityVector = velocityVector;
			FrameStartVelocity = velocityVector;
			Gunner = gunner;
			ExplosiveDamage = 0f;
			ExplosiveRadius = 0f;
			EmpDamage = 0f;
			FragCount = 0;
			FragDamage = 0f;
			FragAngle = 0f;
			ApplyAsMeleeDamage = false;
			GravitonForce = 0f;
			ShieldPiercing = 0f;
			Fusing.Reset();
			BarrierCondition = BarrierCondition.None;
			DontHitAgain = null;
			ProjectileFinished = false;
			PenetrationDepthSoFar = 0f;
			_firstSurface.Unset();
		}

		/// <summary>
		/// The sound of the shell striking metal. The "Crunch" collection name is chosen here from
		/// the method's name; with no such collection configured nothing plays.
		/// </summary>
		public void PlayCrunch(Vector3 position)
		{
			AudioClipDefinition clip = Configured.i.AudioCollections.GetRandomClipByCollectionName("Crunch");
			if (clip != null)
			{
				Pooler.GetPool<AdvSoundManager>().PlaySound(new SoundRequest(clip, position)
				{
					Priority = SoundPriority.DontAllowTwoInAShortWindowIfCanBeHeardPotentiallyBySeveral,
					MinDistance = 1f,
					Volume = 0.5f
				});
			}
		}
	}
}
