/*
 * Camera setup contract: setters for visibility, movement, HUD and build collaborators, root and
 * head Transforms with a local camera position, and read-only CameraState and Cam.
 */
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Movement
{
	public interface I_cMovement_cCameraControl
	{
		void SetAvatarPartVisibility(AvatarPartVisibility instance);

		void Set_I_cCameraControl_cMovement(I_cCameraControl_cMovement instance);

		void Set_I_cMovement_HUD(I_cMovement_HUD instance);

		void Set_I_All_cBuild(I_All_cBuild instance);

		void SetupRoot(Transform T);

		void SetupHead(Transform T, Vector3 localCameraPosition);

		enumCameraState CameraState { get; }

		Transform Cam { get; }
	}
}
