// Replacement for the framework's ICamTrans (turns game positions into screen positions for a camera), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Cameras
{
	public interface ICamTrans
	{
		/// <summary>
		/// The screen position of a game position, and whether it is in front of the camera and inside the screen.
		/// With guiCoordinates the origin is top left (as the GUI counts), otherwise bottom left.
		/// </summary>
		Vector2 GameToScreen(Vector3 gamePosition, out bool onScreen, bool guiCoordinates);
	}
}
