// Replacement for the framework's IVelocityReturn (gives a velocity while it is valid), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Returns
{
	public interface IVelocityReturn
	{
		Vector3 Velocity { get; }

		bool Valid { get; }
	}
}
