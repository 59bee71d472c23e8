// Stand-in for the engine's Collider, written from its callers: holds its settings; nothing ever touches it.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public PhysicMaterial material { get; set; }
		public PhysicMaterial sharedMaterial { get; set; }
		public float contactOffset { get; set; } = 0.01f;

		public Rigidbody attachedRigidbody
		{
			get
			{
				return GetComponentInParent<Rigidbody>();
			}
		}

		public virtual Bounds bounds
		{
			get
			{
				return new Bounds(transform.position, Vector3.zero);
			}
		}

		public Vector3 ClosestPoint(Vector3 position)
		{
			return bounds.ClosestPoint(position);
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			return bounds.ClosestPoint(position);
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			// Never hits; Unity tests the ray against the collider's shape.
			hitInfo = new RaycastHit();
			return false;
		}
	}
}
