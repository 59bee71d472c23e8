// Replacement for the framework's IBigCollider, written from its callers.
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Common.Colliders
{
	/// <summary>
	/// A collider covering many blocks of a construct.
	/// </summary>
	public interface IBigCollider
	{
		ICollidersRestricted ColliderClass { get; }
		bool GetElementPointFromPosition(Vector3 point, out Vector3i position);
	}
}
