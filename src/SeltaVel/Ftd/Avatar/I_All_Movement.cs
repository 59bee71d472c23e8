/*
 * Read-only access to the avatar's velocity, and to its head, camera and root transforms and
 * rotations.
 */
using UnityEngine;

namespace SeltaVel.Ftd.Avatar
{
	public interface I_All_Movement
	{
		Vector3 GetVelocityVector();

		Transform GetHeadTransform();

		Quaternion GetHeadRotation();

		Quaternion GetCamRotation();

		Transform GetCamTransform();

		Transform GetRootTransform();
	}
}
