// Replacement for the framework's MuzzleFlashMaker, written from its callers.
using UnityEngine;

namespace SeltaVel.Effects.Creators.SimpleFlashes
{
	/// <summary>
	/// Makes a muzzle flash object, either under a parent transform or at a place, holding the
	/// settings given.
	/// </summary>
	public class MuzzleFlashMaker
	{
		private readonly Transform _parent;
		private readonly Vector3 _position;
		private readonly Quaternion _rotation;

		public MuzzleFlashMaker(Transform parent)
		{
			_parent = parent;
			_rotation = Quaternion.identity;
		}

		public MuzzleFlashMaker(Vector3 position, Quaternion rotation)
		{
			_position = position;
			_rotation = rotation;
		}

		public MuzzleFlashType Type { get; set; } = MuzzleFlashType.Standard;

		public int NumberOfInstances { get; set; } = 1;

		public Vector3 Size { get; set; } = Vector3.one;

		public float FlashTime { get; set; } = 0.05f;

		public MuzzleFlasher CreateMuzzleFlash()
		{
			GameObject gameObject = new GameObject("Muzzle flash");
			if (_parent != null)
			{
				gameObject.transform.SetParent(_parent, false);
			}
			else
			{
				gameObject.transform.position = _position;
				gameObject.transform.rotation = _rotation;
			}
			gameObject.transform.localScale = Size;
			MuzzleFlasher flasher = gameObject.AddComponent<MuzzleFlasher>();
			flasher.type = Type;
			flasher.numberOfInstances = NumberOfInstances;
			flasher.flashTime = FlashTime;
			return flasher;
		}
	}
}
