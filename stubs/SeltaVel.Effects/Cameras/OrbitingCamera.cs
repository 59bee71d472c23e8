// Replacement for the framework's OrbitingCamera, written from its callers: it keeps the camera at
// its distance from the point it orbits, looking at it, turned about it by the mouse axes.
using SeltaVel.Core.Returns;
using UnityEngine;

namespace SeltaVel.Effects.Cameras
{
	/// <summary>
	/// Orbits a camera transform around a point. Each step puts the camera at the orbit distance
	/// from the point, looking at it, at the heading and pitch it keeps; while input is allowed the
	/// mouse axes turn them. As a virtual child the heading and pitch are taken in the orbit
	/// transform's frame, so the camera turns with it. Orbiting goes on while there is a point to
	/// orbit.
	/// </summary>
	public class OrbitingCamera
	{
		/// <summary>Degrees turned for one unit of a mouse axis.</summary>
		private const float Sensitivity = 15f;

		private float _yaw;

		private float _pitch;

		public Transform Cam { get; set; }

		public Transform orbitTransform;

		public float orbitDistance = 10f;

		public IPositionReturn OrbitPoint { get; private set; }

		public bool VirtualParent { get; private set; }

		public void SetOrbitCamera(IPositionReturn point)
		{
			OrbitPoint = point;
			VirtualParent = false;
			TakeAnglesFromCamera();
		}

		public void SetOrbitCameraVirtualParent(bool virtualParent)
		{
			VirtualParent = virtualParent;
			TakeAnglesFromCamera();
		}

		/// <summary>
		/// One step of orbiting; false when there is nothing left to orbit.
		/// </summary>
		public bool OrbitCamera(bool mouseLookEnabled, bool allowInput)
		{
			if (OrbitPoint == null || !OrbitPoint.Valid)
			{
				return false;
			}
			if (allowInput)
			{
				_yaw += Input.GetAxis("Mouse X") * Sensitivity;
				_pitch = Mathf.Clamp(_pitch - Input.GetAxis("Mouse Y") * Sensitivity, -89f, 89f);
			}
			Quaternion rotation = Frame() * Quaternion.Euler(_pitch, _yaw, 0f);
			Cam.rotation = rotation;
			Cam.position = OrbitPoint.Position - rotation * Vector3.forward * orbitDistance;
			return true;
		}

		private Quaternion Frame()
		{
			return VirtualParent && orbitTransform != null ? orbitTransform.rotation : Quaternion.identity;
		}

		/// <summary>
		/// The orbit starts from the camera's own heading and pitch, so the view does not jump.
		/// </summary>
		private void TakeAnglesFromCamera()
		{
			Vector3 angles = (Quaternion.Inverse(Frame()) * Cam.rotation).eulerAngles;
			_yaw = angles.y;
			_pitch = Mathf.Clamp(Mathf.DeltaAngle(0f, angles.x), -89f, 89f);
		}
	}
}
