// Replacement for the framework's StabiliserEffect, written from its callers: it keeps whether it
// fires, and how hard, and shows nothing.
using UnityEngine;

namespace SeltaVel.Effects.R_Particles
{
	/// <summary>
	/// The flame and spray of a jet stabiliser. It keeps how hard it is firing (0 when off) and the water
	/// level it was last given; nothing is shown here.
	/// </summary>
	public class StabiliserEffect : MonoBehaviour
	{
		public float Firing { get; private set; }

		public float WaterLevel { get; private set; }

		/// <summary>
		/// Makes a new effect object placed at a local offset and turn from the given place.
		/// </summary>
		public static StabiliserEffect InstantiateACopy(Vector3 position, Quaternion rotation, Vector3 localOffset, Quaternion localRotation)
		{
			GameObject gameObject = new GameObject("Stabiliser effect");
			gameObject.transform.position = position + rotation * localOffset;
			gameObject.transform.rotation = rotation * localRotation;
			return gameObject.AddComponent<StabiliserEffect>();
		}

		public void Effects(float fire, float waterLevel)
		{
			Firing = fire;
			WaterLevel = waterLevel;
		}
	}
}
