// Replacement for the framework's camera transformer (game positions to screen positions), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Constants
{
	public class CameraTransformer
	{
		readonly CameraData _data;

		public CameraTransformer(CameraData data)
		{
			_data = data;
		}

		/// <summary>
		/// The GUI position (origin top left) of a game position, and whether it is in front of the camera and
		/// inside the screen. With guiCoordinates false the origin is bottom left, as the engine gives it.
		/// </summary>
		public Vector2 GameToScreen(Vector3 gamePosition, out bool onScreen, bool guiCoordinates)
		{
			Camera camera = _data.Main;
			if (camera == null)
			{
				onScreen = false;
				return Vector2.zero;
			}
			Vector3 p = camera.WorldToScreenPoint(gamePosition);
			onScreen = p.z > 0f && p.x >= 0f && p.y >= 0f && p.x <= Screen.width && p.y <= Screen.height;
			return new Vector2(p.x, guiCoordinates ? Screen.height - p.y : p.y);
		}
	}
}
