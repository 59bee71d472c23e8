// Replacement for the framework's BigCollider, written from its callers.
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Common.Colliders
{
	/// <summary>
	/// A collider covering many blocks of a construct, which can say which block a point of it is in.
	/// </summary>
	public class BigCollider : MonoBehaviour, IBigCollider
	{
		public ICollidersRestricted ColliderClass { get; set; }

		/// <summary>
		/// The construct position of the block at a world point; true when a block is there.
		/// </summary>
		public bool GetElementPointFromPosition(Vector3 point, out Vector3i position)
		{
			Vector3 local = transform.InverseTransformPoint(point);
			position = new Vector3i(Mathf.RoundToInt(local.x), Mathf.RoundToInt(local.y), Mathf.RoundToInt(local.z));
			return ColliderClass != null && ColliderClass.IsElementAt(position.x, position.y, position.z);
		}

		public static implicit operator bool(BigCollider collider)
		{
			return !ReferenceEquals(collider, null) && (Object)collider != null;
		}
	}
}
