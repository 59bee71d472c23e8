// Replacement for the framework's ArrowMaker, written from its callers.
using UnityEngine;

namespace SeltaVel.Common.CarriedObjects
{
	/// <summary>
	/// Makes the game object of an arrow at a place, pointing the way of a rotation.
	/// </summary>
	public class ArrowMaker
	{
		private readonly Vector3 _position;
		private readonly Quaternion _rotation;

		public ArrowMaker(Vector3 position, Quaternion rotation)
		{
			_position = position;
			_rotation = rotation;
		}

		public float Length { get; set; } = 1f;

		public float ThicknessFactor { get; set; } = 1f;

		public ArrowColor Color { get; set; } = ArrowColor.White;

		/// <summary>
		/// Whether the arrow's tip, rather than its tail, is at the place.
		/// </summary>
		public bool OriginAtFront { get; set; }

		public GameObject MakeArrow()
		{
			GameObject arrow = new GameObject("Arrow " + Color);
			Vector3 forward = _rotation * Vector3.forward;
			arrow.transform.position = OriginAtFront ? _position - forward * Length : _position;
			arrow.transform.rotation = _rotation;
			float thickness = 0.1f * ThicknessFactor;
			arrow.transform.localScale = new Vector3(thickness, thickness, Length);
			return arrow;
		}
	}
}
