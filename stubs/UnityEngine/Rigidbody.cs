// Stand-in for the engine's Rigidbody, written from its callers: holds the mass, velocity and forces it is given, and each fixed step (EngineSimulate) applies the forces and torques added since (by mass and inertia) and moves the body by its velocity and angular velocity; it adds no gravity of its own and collides with nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		/// <summary>
		/// True by default as in Unity, but Step never adds gravity, so a body left alone keeps its
		/// velocity.
		/// </summary>
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public bool detectCollisions { get; set; } = true;
		public bool freezeRotation { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		/// <summary>
		/// Only stored; Step writes the transform directly with no smoothing.
		/// </summary>
		public RigidbodyInterpolation interpolation { get; set; }
		public CollisionDetectionMode collisionDetectionMode { get; set; }
		public float maxAngularVelocity { get; set; } = 7f;
		public float maxDepenetrationVelocity { get; set; } = 1e32f;
		public float sleepThreshold { get; set; } = 0.005f;
		public int solverIterations { get; set; } = 6;
		public Vector3 inertiaTensor { get; set; } = Vector3.one;
		public Quaternion inertiaTensorRotation { get; set; } = Quaternion.identity;
		private float m_Mass = 1f;
		private bool m_Sleeping;
		private Vector3 m_CenterOfMass;
		private Vector3 m_VelocityChange;
		private Vector3 m_AngularImpulse;
		private Vector3 m_AngularVelocityChange;
		private static readonly HashSet<Rigidbody> s_Bodies = new HashSet<Rigidbody>(ReferenceEqualityComparer.Instance);

		public float mass
		{
			get
			{
				return m_Mass;
			}
			set
			{
				m_Mass = Mathf.Max(1e-7f, value);
			}
		}

		public Vector3 centerOfMass
		{
			get
			{
				return m_CenterOfMass;
			}
			set
			{
				m_CenterOfMass = value;
			}
		}

		public Vector3 worldCenterOfMass
		{
			get
			{
				return transform.TransformPoint(m_CenterOfMass);
			}
		}

		public Vector3 position
		{
			get
			{
				return transform.position;
			}
			set
			{
				transform.position = value;
			}
		}

		public Quaternion rotation
		{
			get
			{
				return transform.rotation;
			}
			set
			{
				transform.rotation = value;
			}
		}

		public void MovePosition(Vector3 position)
		{
			// The transform moves at once, unlike Unity, which moves the body during the next
			// physics step.
			transform.position = position;
		}

		public void MoveRotation(Quaternion rot)
		{
			transform.rotation = rot;
		}

		public void Sleep()
		{
			// Only sets a flag, which Step never reads, so a sleeping body still moves, unlike
			// Unity, where it stays still until woken.
			m_Sleeping = true;
		}

		public void WakeUp()
		{
			m_Sleeping = false;
		}

		public bool IsSleeping()
		{
			return m_Sleeping;
		}

		public void ResetCenterOfMass()
		{
			// Goes back to the transform's origin, unlike Unity, which works the centre out again
			// from the attached colliders.
			m_CenterOfMass = Vector3.zero;
		}

		public void ResetInertiaTensor()
		{
			// Goes back to a unit tensor, unlike Unity, which works it out again from the attached
			// colliders.
			inertiaTensor = Vector3.one;
			inertiaTensorRotation = Quaternion.identity;
		}

		internal override void EngineOnAdded()
		{
			lock (s_Bodies)
			{
				s_Bodies.Add(this);
			}
		}

		internal override void EngineOnHierarchyActiveChanged(bool active)
		{
			if (active)
			{
				EngineOnAdded();
			}
		}

		/// <summary>
		/// The engine's physics step over every live body, run by the frame loop after each FixedUpdate.
		/// </summary>
		internal static void EngineSimulate(float dt)
		{
			Rigidbody[] bodies;
			lock (s_Bodies)
			{
				s_Bodies.RemoveWhere(b => b.EngineIsDestroyed || b.gameObject == null);
				bodies = new Rigidbody[s_Bodies.Count];
				s_Bodies.CopyTo(bodies);
			}
			foreach (Rigidbody body in bodies)
			{
				if (body.gameObject.activeInHierarchy)
				{
					body.Step(dt);
				}
			}
		}

		/// <summary>
		/// Applies what was added since the last step (an angular impulse through the inertia tensor, in the body's
		/// axes), then the drags, then moves the centre of mass by the velocity and turns the body about it by the
		/// angular velocity.
		/// </summary>
		private void Step(float dt)
		{
			Vector3 dv = m_VelocityChange;
			Vector3 impulse = m_AngularImpulse;
			Vector3 dw = m_AngularVelocityChange;
			m_VelocityChange = Vector3.zero;
			m_AngularImpulse = Vector3.zero;
			m_AngularVelocityChange = Vector3.zero;
			if (isKinematic)
			{
				return;
			}
			Quaternion axes = rotation * inertiaTensorRotation;
			Vector3 local = Quaternion.Inverse(axes) * impulse;
			Vector3 inertia = inertiaTensor;
			local = new Vector3(inertia.x > 0f ? local.x / inertia.x : 0f, inertia.y > 0f ? local.y / inertia.y : 0f, inertia.z > 0f ? local.z / inertia.z : 0f);
			velocity = (velocity + dv) * Mathf.Clamp01(1f - drag * dt);
			angularVelocity = (angularVelocity + dw + axes * local) * Mathf.Clamp01(1f - angularDrag * dt);
			if (angularVelocity.magnitude > maxAngularVelocity)
			{
				angularVelocity = angularVelocity.normalized * maxAngularVelocity;
			}
			// Only a full rotation freeze is honoured here; per-axis rotation freezes and every
			// position freeze are ignored, unlike Unity.
			if (freezeRotation || (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation)
			{
				angularVelocity = Vector3.zero;
			}
			Vector3 centre = worldCenterOfMass + velocity * dt;
			float angle = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
			if (angle > 0f)
			{
				transform.rotation = Quaternion.AngleAxis(angle, angularVelocity.normalized) * transform.rotation;
			}
			transform.position += centre - worldCenterOfMass;
		}

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic)
			{
				return;
			}
			switch (mode)
			{
				case ForceMode.Force:
					m_VelocityChange += force / m_Mass * Time.fixedDeltaTime;
					break;
				case ForceMode.Acceleration:
					m_VelocityChange += force * Time.fixedDeltaTime;
					break;
				case ForceMode.Impulse:
					m_VelocityChange += force / m_Mass;
					break;
				default:
					m_VelocityChange += force;
					break;
			}
			m_Sleeping = false;
		}

		public void AddForce(float x, float y, float z)
		{
			AddForce(new Vector3(x, y, z), ForceMode.Force);
		}

		public void AddForce(float x, float y, float z, ForceMode mode)
		{
			AddForce(new Vector3(x, y, z), mode);
		}

		public void AddRelativeForce(Vector3 force)
		{
			AddForce(transform.TransformDirection(force), ForceMode.Force);
		}

		public void AddRelativeForce(Vector3 force, ForceMode mode)
		{
			AddForce(transform.TransformDirection(force), mode);
		}

		public void AddTorque(Vector3 torque)
		{
			AddTorque(torque, ForceMode.Force);
		}

		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			if (isKinematic)
			{
				return;
			}
			switch (mode)
			{
				case ForceMode.Force:
					m_AngularImpulse += torque * Time.fixedDeltaTime;
					break;
				case ForceMode.Acceleration:
					m_AngularVelocityChange += torque * Time.fixedDeltaTime;
					break;
				case ForceMode.Impulse:
					m_AngularImpulse += torque;
					break;
				default:
					m_AngularVelocityChange += torque;
					break;
			}
			m_Sleeping = false;
		}

		public void AddTorque(float x, float y, float z)
		{
			AddTorque(new Vector3(x, y, z), ForceMode.Force);
		}

		public void AddRelativeTorque(Vector3 torque)
		{
			AddTorque(transform.TransformDirection(torque), ForceMode.Force);
		}

		public void AddRelativeTorque(Vector3 torque, ForceMode mode)
		{
			AddTorque(transform.TransformDirection(torque), mode);
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position)
		{
			AddForceAtPosition(force, position, ForceMode.Force);
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f, ForceMode.Force);
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			AddExplosionForce(explosionForce, explosionPosition, explosionRadius, upwardsModifier, ForceMode.Force);
		}

		/// <summary>
		/// Pushes away from the explosion, weakening linearly to nothing at the radius; the upwards modifier moves the
		/// explosion's centre that far down, so the push leans upwards.
		/// </summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			Vector3 d = worldCenterOfMass - (explosionPosition - Vector3.up * upwardsModifier);
			float f = explosionRadius > 0f ? 1f - Mathf.Clamp01(d.magnitude / explosionRadius) : 1f;
			AddForce(d.normalized * explosionForce * f, mode);
		}

		public Vector3 GetPointVelocity(Vector3 worldPoint)
		{
			return velocity + Vector3.Cross(angularVelocity, worldPoint - worldCenterOfMass);
		}

		public Vector3 GetRelativePointVelocity(Vector3 relativePoint)
		{
			return GetPointVelocity(transform.TransformPoint(relativePoint));
		}

		public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			// Always reports no hit, since nothing here collides.
			hitInfo = new RaycastHit();
			return false;
		}
	}
}
