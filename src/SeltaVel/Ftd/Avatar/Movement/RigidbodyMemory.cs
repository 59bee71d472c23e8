using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Movement
{
	/// <summary>
	/// The settings of a rigidbody that is removed for a while (the avatar sitting in a chair),
	/// so the one added back behaves the same.
	/// </summary>
	public class RigidbodyMemory
	{
		private readonly float _mass;

		private readonly float _drag;

		private readonly float _angularDrag;

		private readonly bool _useGravity;

		private readonly bool _isKinematic;

		private readonly RigidbodyConstraints _constraints;

		private readonly RigidbodyInterpolation _interpolation;

		private readonly CollisionDetectionMode _collisionDetectionMode;

		public RigidbodyMemory(Rigidbody rigidbody)
		{
			_mass = rigidbody.mass;
			_drag = rigidbody.drag;
			_angularDrag = rigidbody.angularDrag;
			_useGravity = rigidbody.useGravity;
			_isKinematic = rigidbody.isKinematic;
			_constraints = rigidbody.constraints;
			_interpolation = rigidbody.interpolation;
			_collisionDetectionMode = rigidbody.collisionDetectionMode;
		}

		public void ApplyMemory(Rigidbody rigidbody)
		{
			rigidbody.mass = _mass;
			rigidbody.drag = _drag;
			rigidbody.angularDrag = _angularDrag;
			rigidbody.useGravity = _useGravity;
			rigidbody.isKinematic = _isKinematic;
			rigidbody.constraints = _constraints;
			rigidbody.interpolation = _interpolation;
			rigidbody.collisionDetectionMode = _collisionDetectionMode;
		}
	}
}
