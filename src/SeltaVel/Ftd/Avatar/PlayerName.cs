/*
 * Floats a player's display name half a unit above the head camera, green for the local team and
 * red otherwise. It turns each frame to face the active camera.
 */
using UnityEngine;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Help;
using Ftd.Planets.Factions.Players;

namespace SeltaVel.Ftd.Avatar
{
	public class PlayerName : MonoBehaviour
	{
		private TextMesh _text;
		
		private Transform _transform;
		
		private Material _instancedMaterial;
	
		public void Awake()
		{
			_transform = transform;
			_text = GetComponent<TextMesh>();
			// Renderer.material returns a per-object copy that Unity does not free with the
			// object, so OnDestroy destroys it.
			_instancedMaterial = GetComponent<Renderer>().material;
		}

		public void Setup(Transform parent,ClientData CD)
		{
			_instancedMaterial.color = CD.TeamInfo.FactionId == GAME_STATE.MyTeam ? Color.green : Color.red;
			
			_transform.parent = parent;
            _transform.localPosition = new Vector3(0,parent.FindInHierarchy("headcam").localPosition.y + 0.5f, 0);
            _transform.localRotation = Quaternion.identity;
			
			
			_text.text = CD.DisplayName;
			_text.fontSize = 80;
		}

        private void Update ()
        {
            // The forward vector points from the camera toward the text, so its readable front
            // faces the camera.
            _transform.rotation = Quaternion.LookRotation(-(CameraManager.GetSingleton().Position - _transform.position), Vector3.up);

            _text.fontSize = 80;
            _transform.localScale = new Vector3(0.02f,0.02f,0.02f);
		}

		public void OnDestroy()
		{
			Destroy(_instancedMaterial);
		}
	}
}
