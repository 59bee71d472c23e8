// Replacement for the framework's camera data held by Get.CamData (the camera in use, where it is and how it looks), written from its callers.
using SeltaVel.Core.Cameras;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using UnityEngine;

namespace SeltaVel.Core.Constants
{
	public class CameraData
	{
		public Camera Main { get; private set; }

		public IGlobalPosition GlobalPosition { get; private set; }

		public bool IsValid => Main != null;

		public Vector3 Position => Main != null ? Main.transform.position : Vector3.zero;

		public Quaternion Rotation => Main != null ? Main.transform.rotation : Quaternion.identity;

		/// <summary>Turns game positions into screen positions for the camera in use.</summary>
		public ICamTrans CameraTransformer { get; private set; } = new CamTrans(null);

		public void UpdateData(Camera camera, IGlobalPosition globalPosition)
		{
			Main = camera;
			GlobalPosition = globalPosition;
			CameraTransformer = new CamTrans(camera);
		}
	}
}
