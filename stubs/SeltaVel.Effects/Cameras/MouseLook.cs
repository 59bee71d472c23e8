// Replacement for the framework's MouseLook, written from its callers: it turns its transform by
// the mouse axes ("Mouse X", "Mouse Y").
using SeltaVel.Core.Constants;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Widgets;
using UnityEngine;

namespace SeltaVel.Effects.Cameras
{
	/// <summary>
	/// Turns its transform with the mouse about the axis chosen (MouseX: a turn about its own up
	/// axis; MouseY: its pitch, kept in rotationY, degrees up, within straight up and down), while
	/// mouse look is on, except for a moment after DisableForAFewFrames is set. None turns nothing.
	/// </summary>
	public class MouseLook : MonoBehaviour
	{
		/// <summary>Degrees turned for one unit of a mouse axis.</summary>
		private const float Sensitivity = 15f;

		/// <summary>Real seconds that DisableForAFewFrames holds the mouse off.</summary>
		private const float DisabledFor = 0.1f;

		public enumRotationAxes axes;

		public float rotationY;

		public RealTime DisableForAFewFrames = new RealTime();

		public void Update()
		{
			if (!Get.UserInput.MouseLookEnabled || DisableForAFewFrames.Since < DisabledFor)
			{
				return;
			}
			if (axes == enumRotationAxes.MouseX)
			{
				float x = Input.GetAxis("Mouse X") * Sensitivity;
				if (x != 0f)
				{
					transform.Rotate(0f, x, 0f);
				}
			}
			else if (axes == enumRotationAxes.MouseY)
			{
				float y = Input.GetAxis("Mouse Y") * Sensitivity;
				if (y != 0f)
				{
					// The pitch is read back from the transform, so a view set by other code is
					// turned from where it is.
					Vector3 angles = transform.localEulerAngles;
					rotationY = Mathf.Clamp(Mathf.DeltaAngle(angles.x, 0f) + y, -90f, 90f);
					transform.localEulerAngles = new Vector3(-rotationY, angles.y, angles.z);
				}
			}
		}
	}
}
