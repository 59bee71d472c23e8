// Replacement for the framework's ICollidersRestricted, written from its callers.
using UnityEngine;

namespace SeltaVel.Common.Colliders
{
	/// <summary>
	/// A construct's colliders as blocks and other constructs see them.
	/// </summary>
	public interface ICollidersRestricted
	{
		ColliderStorage ColliderStorage { get; }
		object GetCollisionClass();
		object GetAllConstructClass();
		bool IsElementAt(int x, int y, int z);
		void ActivateAroundThisLocation(Vector3 localPosition);
	}
}
