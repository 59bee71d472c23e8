/*
 * Flare that acts as a targetable heat source: it registers as a universal target, shows IR equal
 * to its intensity, shows 100 on active radar and shows zero on every other band. It starts in
 * LockedTransit; EnableFreeMovement makes it fall freely, and a collision with a construct latches
 * it to the nearest block, where it follows that block and joins the construct's hot objects.
 * Intensity stays zero until either happens, and is scaled by how crowded with flares the area is.
 * Setup sets the team and base intensity and schedules destruction after the lifetime.
 */
using System;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Interfaces;
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Core.Returns.UniversePositions;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using SeltaVel.Effects.Regulation.Particles;
using SeltaVel.Ftd.Planets.World;
using UnityEngine;

namespace SeltaVel.Ftd.Missiles.Components
{
	public class StickyFlare : ThreadedGameObject, I_Targetable, IStickyFlare
	{
		/// <summary>
		/// Number of live flares, shared by all instances; Awake uses it to thin particle emission.
		/// </summary>
		private static int _flareCount;

		public StickyFlareState State = StickyFlareState.LockedTransit;

		public int UniqueId { get; private set; }

		private SphereCollider _myCollider;

		private ParticleSystemWrapper _PS1;

		private ParticleSystemWrapper _PS2;

		private ObjectId _team;

		private VelocityMeasurement _velocityModule;

		private int count = 0;

		private IAllConstructBlock _onTargetConstructable;

		private Vector3 _onTargetLocalPosition;

		private Block _onTargetBlock;

		private bool _generateHeat = false;

		/// <summary>
		/// Base heat set by Setup; _relativeIntensity scales it by local flare density.
		/// </summary>
		private float _intensity = 1000f;

		private float _relativeIntensity = 1f;

		public Vector3 CentreOfMass
		{
			get
			{
				return SafePosition;
			}
		}

		public float Intensity
		{
			get
			{
				// A flare that is still in transit has zero heat, so IR seekers cannot see it.
				return (!_generateHeat) ? 0f : (_relativeIntensity * _intensity);
			}
		}

		Transform IStickyFlare.transform
		{
			get
			{
				return base.transform;
			}
		}

		public Quaternion Rotation
		{
			get
			{
				return SafeRotation;
			}
		}

		public Pdet AssessActiveRadar(Vector3 dir, float range, float detectionFactor)
		{
			return new Pdet(100f, range, detectionFactor);
		}

		public Pdet AssessPassiveRadar(Vector3 dir, float range, float detectionFactor)
		{
			return new Pdet(0f, range, detectionFactor);
		}

		public Pdet AssessActiveSonar(Vector3 dir, float range, float detectionFactor)
		{
			return new Pdet(0f, range, detectionFactor);
		}

		public Pdet AssessPassiveSonar(Vector3 dir, float range, float detectionFactor)
		{
			return new Pdet(0f, range, detectionFactor);
		}

		public Pdet AssessIrBand(Vector3 dir, float range, float detectionFactor)
		{
			return new Pdet(Intensity, range, detectionFactor);
		}

		public Pdet AssessVisibleBand(Vector3 dir, float range, float detectionFactor)
		{
			return new Pdet(0f, range, detectionFactor);
		}

		public Pdet AssessWirelessSnooping(Vector3 dir, float range, float detectionFactor)
		{
			return new Pdet(0f, range, detectionFactor);
		}

		public override void Awake()
		{
			base.Awake();
			_flareCount++;
			_PS1 = new ParticleSystemWrapper(GetComponent<ParticleSystem>());
			_PS2 = new ParticleSystemWrapper(base.transform.Find("Sparks Particle System").GetComponent<ParticleSystem>());
			// Example: with 1 or 2 flares the scale is 1; with 4 it is 0.5; with 8 it is 0.25.
			float emissionScale = 1f / (Mathf.Max(2f, _flareCount) / 2f);
			_PS1.EmissionRate = 20f * emissionScale;
			_PS2.EmissionRate = 50f * emissionScale;
			UniqueId = Aux.Rnd.Next(0, int.MaxValue);
			base.Rigidbody = GetComponent<Rigidbody>();
			Objects.Instance.UniversalTargets.Add(this);
			_velocityModule = new VelocityMeasurement(new UniversePositionReturnTransformInMainFrame(base.transform));
			SetFrame(new GlobalPositionFromTransform(PlanetList.MainFrame, base.transform));
		}

		void IStickyFlare.Setup(ObjectId factionId, float lifeTime, float intensity)
		{
			_team = factionId;
			_intensity = intensity;
			// Destroy is scheduled for lifeTime after the call, which later runs OnDestroy.
			UnityEngine.Object.Destroy(base.gameObject, lifeTime);
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
			// Unlatch removes the flare from any construct's hot objects before it leaves the
			// target list.
			_flareCount--;
			Unlatch();
			Objects.Instance.UniversalTargets.Remove(this);
		}

		public void CleanUp()
		{
			if (Exists)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}

		public void FixedUpdate()
		{
			_velocityModule.Measure();
			// Density is recomputed once count exceeds 10, that is every 11 fixed steps, within a
			// radius of 50 and counting only flares.
			count++;
			if (count > 10)
			{
				_relativeIntensity = Objects.Instance.UniversalTargets.DensityMetric(transform.position, 50f, (I_Targetable t) => t.GetTargetableType() == enumTargetableType.Flare);
				count = 0;
			}
			if (State == StickyFlareState.FreeFalling)
			{
				// Below the water level, gravity is off and an upward force equal to the mass is
				// applied, so the flare rises; above it, normal gravity applies.
				if (transform.position.y < WorldSpecification.i.Physics.WaterLevel)
				{
					Rigidbody.AddForce(Vector3.up * Rigidbody.mass);
					Rigidbody.useGravity = false;
				}
				else
				{
					Rigidbody.useGravity = true;
				}
			}
			else if (State == StickyFlareState.OnTarget)
			{
				if (_onTargetBlock != null && _onTargetBlock.IsAlive && _onTargetBlock.ConstructExists)
				{
					// Follows the block by re-projecting the stored local attach point every step.
					transform.position = _onTargetBlock.LocalPointToGlobalPoint(_onTargetLocalPosition);
				}
				else
				{
					((IStickyFlare)this).EnableFreeMovement(Vector3.zero);
				}
			}
		}

		public Vector3 TrueVelocity => Velocity;

		public string GetName()
		{
			return base.transform.name;
		}

		/// <summary>
		/// Reports intensity, truncated, in place of a block count.
		/// </summary>
		public int GetNumberAliveBlocks()
		{
			return (int)Intensity;
		}

		public float GetHeatMetric(Vector3 positionOfSensor)
		{
			return Intensity;
		}

		public Transform GetRandomChildTransform()
		{
			return base.transform;
		}

		public IPositionReturn GetRandomChildPositionGetter()
		{
			return new PositionReturnThreadedGameObject(this);
		}

		public ObjectId GetTeam()
		{
			return _team;
		}

		public bool GetTeamProtected()
		{
			return true;
		}

		public Vector3 Velocity => _velocityModule.Velocity;

		public enumTargetableType GetTargetableType()
		{
			return enumTargetableType.Flare;
		}

		public bool InBoundsGlobal(Vector3 p)
		{
			// Always false, so the seeker's close-range angle override never applies to flares.
			return false;
		}

		public void OnCollisionEnter(Collision collision)
		{
			foreach (ContactPoint contact in collision.contacts)
			{
				// Latches at the first contact whose collider belongs to a construct; the closest
				// block may be null, in which case LatchToThis does nothing.
				Damageable damageable = contact.otherCollider.gameObject.GetComponent<Damageable>();
				if (damageable != null && damageable.GetC() != null)
				{
					((IStickyFlare)this).LatchToThis(damageable.GetC().AllBasicsRestricted.GetClosestBlockToGlobalPoint(contact.point, allowNull: true), contact.point);
					break;
				}
			}
		}

		void IStickyFlare.EnableFreeMovement(Vector3 startingVelocity)
		{
			// The starting velocity is applied only when a new Rigidbody is created; an existing
			// body keeps its velocity.
			Unlatch();
			if (Rigidbody == null)
			{
				Rigidbody = base.gameObject.AddComponent<Rigidbody>();
				Rigidbody.mass = 0.1f;
				Rigidbody.velocity = startingVelocity;
			}
			if (_myCollider == null)
			{
				_myCollider = base.gameObject.AddComponent<SphereCollider>();
				_myCollider.center = Vector3.zero;
				_myCollider.radius = 0.1f;
			}
			State = StickyFlareState.FreeFalling;
			_generateHeat = true;
		}

		/// <summary>
		/// Removes physics only if a Rigidbody exists; LatchToThis then sets the state to OnTarget.
		/// </summary>
		private void DisableFreeMovement()
		{
			if (Rigidbody != null)
			{
				UnityEngine.Object.Destroy(Rigidbody);
				UnityEngine.Object.Destroy(_myCollider);
				State = StickyFlareState.LockedTransit;
			}
		}

		void IStickyFlare.LatchToThis(Block B, Vector3 gameWorldAttachPosition)
		{
			if (!(B == null))
			{
				DisableFreeMovement();
				// The attach point is stored in the block's local space so it moves with the
				// block.
				_onTargetLocalPosition = B.GlobalPointToLocalPoint(gameWorldAttachPosition);
				_onTargetBlock = B;
				_onTargetConstructable = B.MainConstruct;
				State = StickyFlareState.OnTarget;
				_generateHeat = true;
				_onTargetConstructable.iMain.HotObjectsRestricted.AddFlare(this);
			}
		}

		public void Unlatch()
		{
			// Does nothing when not latched, so repeated calls are harmless.
			if (_onTargetConstructable != null)
			{
				_onTargetConstructable.iMain.HotObjectsRestricted.RemoveFlare(this);
				_onTargetConstructable = null;
				_onTargetBlock = null;
			}
		}
	}
}
