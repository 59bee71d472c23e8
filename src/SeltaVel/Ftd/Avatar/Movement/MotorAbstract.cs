using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Movement
{
	/// <summary>
	/// Base of the avatar's character motor: holds the body (transform, rigidbody, capsule), the
	/// inputs the movement parts set each step, and the helpers the motors share. A motor
	/// subclass does the moving in Run.
	/// </summary>
	public abstract class MotorAbstract : MonoBehaviour, I_Motor
	{
		public Transform T;

		public Rigidbody RB;

		public CapsuleCollider Capsule;

		public CharacterMotorMovementRB movement = new CharacterMotorMovementRB();

		/// <summary>World direction the avatar is asked to move in; up to unit length.</summary>
		public Vector3 inputMoveDirection = Vector3.zero;

		public bool inputJump;

		public bool inputDown;

		public bool swimming;

		public bool latchToConstruct = true;

		/// <summary>Gravity set by the movement part: 10 on land, less or negative in water.</summary>
		private float _gravity = 10f;

		/// <summary>The set gravity scaled by how gravity weakens with altitude.</summary>
		public float GravityAtAltitude => _gravity * StaticPhysics.GetGravityFactorForAltitde(T.position.y);

		public virtual void Awake()
		{
			T = transform;
			RB = GetComponent<Rigidbody>();
			Capsule = GetComponent<CapsuleCollider>();
		}

		public void SetWorldMovementDirection(Vector3 dir)
		{
			inputMoveDirection = dir;
		}

		public void SetJump(bool b)
		{
			inputJump = b;
		}

		public void SetDown(bool b)
		{
			inputDown = b;
		}

		public void SetGravity(float f)
		{
			_gravity = f;
		}

		public void SetSwimming(bool b)
		{
			swimming = b;
		}

		public void SetLatchToConstruct(bool b)
		{
			latchToConstruct = b;
		}

		public bool GetLatchToConstruct()
		{
			return latchToConstruct;
		}

		public abstract void Run();

		public abstract void RemoveMovingPlatform();

		public abstract bool IsLatchedCurrently();

		public abstract void SetRootAndHeadRotation(Transform root, Transform head);

		public abstract MainConstruct GetConstructLatchedTo();

		public abstract MainConstruct GetConstructAssociatedWith();

		public abstract void LatchToThisConstruct(MainConstruct C);

		/// <summary>
		/// A point on the capsule's axis, upFromBottom above its lowest point.
		/// </summary>
		public Vector3 GetCapsuleReference(float upFromBottom = 0f)
		{
			float bottom = Capsule != null ? Capsule.center.y - Capsule.height * 0.5f : 0f;
			return T.position + T.up * (bottom + upFromBottom);
		}

		/// <summary>
		/// The horizontal velocity the input asks for: its direction in the avatar's frame, at the
		/// speed the movement settings allow that way, scaled by how far the input is pushed.
		/// </summary>
		public Vector3 GetDesiredHorizontalVelocityInWorld()
		{
			Vector3 local = T.InverseTransformDirection(inputMoveDirection);
			local.y = 0f;
			float push = Mathf.Min(1f, local.magnitude);
			if (push <= 0f)
			{
				return Vector3.zero;
			}
			local = local.normalized * push * movement.MaxSpeedInDirection(local);
			return T.TransformDirection(local);
		}

		/// <summary>Upward speed that rises targetJumpHeight against the current gravity.</summary>
		public float CalculateJumpVerticalSpeed(float targetJumpHeight)
		{
			return Mathf.Sqrt(2f * targetJumpHeight * Mathf.Max(0.01f, Mathf.Abs(GravityAtAltitude)));
		}
	}
}
