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
			if (cameraState == enumCameraState.firstPerson)
			{
				CameraManager.GetSingleton().CameraInternalised();
				enabled = false;
			}
			else
			{
				CameraManager.GetSingleton().CameraExternalised();
			}
			foreach (GameObject gameObject in this._parts)
			{
				Renderer component = gameObject.GetComponent<Renderer>();
				if (component)
				{
					component.enabled = enabled;
				}
				ParticleSystem component2 = gameObject.GetComponent<ParticleSystem>();
				if (component2)
				{
					component.enabled = enabled;
				}
			}
		}

		private List<GameObject> _parts = new List<GameObject>();
	}
}
