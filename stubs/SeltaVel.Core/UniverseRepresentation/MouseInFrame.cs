// Replacement for the framework's MouseInFrame (where the mouse points at sea level), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.UniverseRepresentation
{
	public static class MouseInFrame
	{
		/// <summary>Where the ray from the main camera through the mouse meets sea level, taking the earth as flat. False when it does not.</summary>
		public static bool MousePositionAtSeaLevelFlatEarth(out Vector3 scenePosition)
		{
			scenePosition = Vector3.zero;
			Camera camera = Camera.main;
			if (camera == null)
			{
				return false;
			}
			Ray ray = camera.ScreenPointToRay(Input.mousePosition);
			float seaLevel = PlanetList.MainFrame.UniversalPositionToFramePosition(new Types.Vector3d(0, 0, 0)).y;
			if (Mathf.Abs(ray.direction.y) < 1E-06f)
			{
				return false;
			}
			float distance = (seaLevel - ray.origin.y) / ray.direction.y;
			if (distance < 0f)
			{
				return false;
			}
			scenePosition = ray.origin + ray.direction * distance;
			return true;
		}
	}
}
