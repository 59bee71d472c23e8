// Replacement for the framework's ComForce, written from its callers.
using UnityEngine;

namespace SeltaVel.Common.Forces
{
	/// <summary>
	/// A pooled force acting at the centre of mass (so adding no torque), handed out by
	/// ForcePools.ComForcePool.
	/// </summary>
	public class ComForce : VehicleForce
	{
		public ComForce() : base(false, true)
		{
		}

		public new ComForce Initialise(Vector3 force, enumForceType type = default(enumForceType))
		{
			base.Initialise(force, type);
			return this;
		}
	}
}
