// Replacement for the framework's OrbitingCamera, written from its callers: it keeps what the
// camera orbits and at what distance, and moves no camera.
using SeltaVel.Core.Returns;
using UnityEngine;

namespace SeltaVel.Effects.Cameras
{
	/// <summary>
	/// Orbits a camera transform around a point. It keeps the point, the transform orbited, the
	/// distance and whether the camera follows as a virtual child. Orbiting goes on while there is
	/// a point to orbit; no camera is moved here.
	/// </summary>
	public class OrbitingCamera
	{
		public Transform Cam { get; set; }

		public Transform orbitTransform;

		public float orbitDistance = 10f;

		public IPositionReturn OrbitPoint { get; private set; }

		public bool VirtualParent { get; private set; }

		public void SetOrbitCamera(IPositionReturn point)
		{
			OrbitPoint = point;
			VirtualParent = false;
		}

		public void SetOrbitCameraVirtualParent(bool virtualParent)
		{
			VirtualParent = virtualParent;
		}

		/// <summary>
		/// One step of orbiting; false when there is nothing left to orbit.
		/// </summary>
		public bool OrbitCamera(bool mouseLookEnabled, bool allowInput)
		{
			return OrbitPoint != null && OrbitPoint.Valid;
		}
	}
}
