/*
 * Keeps a list of avatar GameObjects and switches their renderers off in first-person view and on
 * in any other camera state. SetState also tells the camera manager whether the camera is
 * internalised. AddPart skips null objects, so the list never holds a null entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Movement
{
	public class AvatarPartVisibility
	{
		public void AddPart(GameObject GO)
		{
			if (GO != null)
			{
				this._parts.Add(GO);
			}
		}

		public void SetState(enumCameraState cameraState)
		{
			bool enabled = true;
			// Only firstPerson hides the parts; every other enumCameraState value leaves them
			// shown and externalises the camera.
			if (cameraState == enumCameraState.firstPerson)
			{
				CameraManager.GetSingleton().CameraInternalised();
				enabled = false;
			}
			else
			{
				CameraManager.GetSingleton().CameraExternalised();
			}
			foreach (GameObject part in this._parts)
			{
				Renderer partRenderer = part.GetComponent<Renderer>();
				if (partRenderer)
				{
					partRenderer.enabled = enabled;
				}
				ParticleSystem particles = part.GetComponent<ParticleSystem>();
				if (particles)
				{
					partRenderer.enabled = enabled;
				}
			}
		}

		private List<GameObject> _parts = new List<GameObject>();
	}
}
