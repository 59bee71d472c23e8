// Replacement for the framework's ForceAtMainHullLocalPoint, written from its callers.
using UnityEngine;

namespace SeltaVel.Common.Forces
{
	/// <summary>
	/// A pooled force acting at a point local to the main hull, handed out by
	/// ForcePools.MainHullLocal.
	/// </summary>
	public class ForceAtMainHullLocalPoint : VehicleForce
	{
		public ForceAtMainHullLocalPoint() : base(true, false)
		{
		}

		public new ForceAtMainHullLocalPoint Initialise(Vector3 force, Vector3 localPosition, enumForceType type = default(enumForceType))
		{
			base.Initialise(force, localPosition, type);
			return this;
		}
	}
}
