// Replacement for the framework's CamTrans (the screen transformer of one camera), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Cameras
{
	public class CamTrans : ICamTrans
	{
		public Camera Camera { get; }

		public CamTrans(Camera camera)
		{
			Camera = camera;
		}

		public Vector2 GameToScreen(Vector3 gamePosition, out bool onScreen, bool guiCoordinates)
		{
			if (Camera == null)
			{
				onScreen = false;
				return Vector2.zero;
			}
			Vector3 p = Camera.WorldToScreenPoint(gamePosition);
			onScreen = p.z > 0f && p.x >= 0f && p.y >= 0f && p.x <= Screen.width && p.y <= Screen.height;
			return new Vector2(p.x, guiCoordinates ? Screen.height - p.y : p.y);
		}
	}
}
