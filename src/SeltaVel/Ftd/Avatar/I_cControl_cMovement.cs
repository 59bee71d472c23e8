/*
 * Reads the camera and root transforms from movement.
 */
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_cControl_cMovement
	{
		Transform GetCamTransform();

		Transform GetRootTransform();
	}
}
