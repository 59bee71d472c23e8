/*
 * Camera contract covering orbit targets, strategic and top-down views, detaching, rotation,
 * external focus, and logging and returning to a previous camera state.
 */
using SeltaVel.Core.Returns;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Movement
{
	public interface I_world_cCameraControl
	{
		/// <summary>
		/// A call through this interface that omits leaveBuildMode passes false, because C# takes
		/// the default from the declaration the call binds to.
		/// </summary>
		void OrbitCameraNoLongerNeeded(bool leaveBuildMode = false);

		void SetOrbitCamera(IPositionReturn fnP);

		bool StartAndMaintainStrategicView();

		bool DetachCameraCompletely();

		void RotateCameraY(float rot);

		void RotateCameraX(float rot);

		void FocusExternalCameraOnThis(FocusCameraSettings settings);

		void CancelExternalCameraFocus();

		enumCameraState GetCameraState();

		void ReturnToPreviousLoggedCameraState();

		void LogLastState();

		void TurnToFace(Vector3 gp);

		void MaintainTopDownView(float altitude, float topBottomShift, float leftRightShit);
	}
}
