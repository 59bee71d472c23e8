// Replacement for the framework's WheelController (a raycast wheel with a spring and damper), written from its callers.
using SeltaVel.Core.Unity;
using UnityEngine;

namespace SeltaVel.Core.Wheels
{
	/// <summary>
	/// A wheel that finds the ground with casts below it. Casts hit nothing here, so the wheel hangs at the full length
	/// of its spring: never grounded, uncompressed, and spun only by its own motor and brake.
	/// </summary>
	public class WheelController : MonoBehaviour
	{
		/// <summary>The side of the vehicle the wheel is on; as an int, the sign of its axle.</summary>
		public enum Side
		{
			Left = -1,
			Middle = 0,
			Right = 1
		}

		public enum FrontBack
		{
			Front,
			Central,
			Back
		}

		/// <summary>How the tyre grips in one direction.</summary>
		public class Friction
		{
			public float forceCoefficient = 1f;

			public float slipCoefficient = 1f;
		}

		/// <summary>The wheel itself: where it is and which way its axle points.</summary>
		public class Wheel
		{
			public float rimOffset;

			public Vector3 worldPosition;

			public Vector3 right = Vector3.right;
		}

		public GameObject Visual;

		public GameObject Parent;

		public IForceRequestInterface ForceRequestInterface;

		public Side VehicleSide;

		public FrontBack vehiclePosition;

		public float damperUnitBumpForce;

		public float damperUnitReboundForce;

		public float springLength = 1f;

		public float springMaximumForce;

		public float springWheelCount = 1f;

		public float mass = 1f;

		public float tireRadius = 0.5f;

		public float tireWidth = 0.5f;

		public float steerAngle;

		public float SteeringPerFrame;

		public float motorTorque;

		public float brakeTorque;

		public int ForwardScanResolution = 1;

		public int SideToSideScanResolution = 1;

		public bool singleRay;

		public LayerMasks ScanIgnoreLayers;

		public Friction forwardFriction = new Friction();

		public Friction sideFriction = new Friction();

		public Wheel wheel = new Wheel();

		/// <summary>Radians a second about the axle.</summary>
		public float angularVelocity { get; private set; }

		public bool isGrounded { get; private set; }

		/// <summary>0 at full length, 1 fully compressed.</summary>
		public float springCompression { get; private set; }

		public bool springBottomedOut { get; private set; }

		public bool springOverExtended { get; private set; }

		public void FixedUpdate()
		{
			float deltaTime = Time.fixedDeltaTime;
			// Nothing is hit, so the wheel hangs at the full length of its spring.
			isGrounded = false;
			springCompression = 0f;
			springBottomedOut = false;
			springOverExtended = false;
			wheel.worldPosition = transform.position - transform.up * springLength;
			wheel.right = transform.right;
			// A free wheel: the motor spins it up and the brake slows it, through its moment of inertia.
			float inertia = Mathf.Max(0.5f * mass * tireRadius * tireRadius, 0.0001f);
			float speed = angularVelocity + motorTorque / inertia * deltaTime;
			float braking = Mathf.Abs(brakeTorque) / inertia * deltaTime;
			angularVelocity = Mathf.Abs(speed) <= braking ? 0f : speed - Mathf.Sign(speed) * braking;
		}
	}
}
