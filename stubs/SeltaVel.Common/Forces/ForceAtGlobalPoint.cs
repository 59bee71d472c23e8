// Replacement for the framework's ForceAtGlobalPoint, written from its callers.
using UnityEngine;

namespace SeltaVel.Common.Forces
{
	/// <summary>
	/// A pooled force acting at a point in the world, handed out by ForcePools.Global.
	/// </summary>
	public class ForceAtGlobalPoint : VehicleForce
	{
		public ForceAtGlobalPoint() : base(false, false)
		{
		}

		public new ForceAtGlobalPoint Initialise(Vector3 force, Vector3 globalPosition, enumForceType type = default(enumForceType))
		{
			base.Initialise(force, globalPosition, type);
			return this;
		}
	}
}
