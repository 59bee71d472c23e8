// Replacement for the framework's FancyMuzzleFlashMaker, written from its callers.
using UnityEngine;

namespace SeltaVel.Effects.Creators.FancyFlashes
{
	/// <summary>
	/// Makes a fancy muzzle flash object, either under a parent transform or at a place, holding the
	/// settings given.
	/// </summary>
	public class FancyMuzzleFlashMaker
	{
		private readonly Transform _parent;
		private readonly Vector3 _position;
		private readonly Quaternion _rotation;

		public FancyMuzzleFlashMaker(Transform parent)
		{
			_parent = parent;
			_rotation = Quaternion.identity;
		}

		public FancyMuzzleFlashMaker(Vector3 position, Quaternion rotation)
		{
			_position = position;
			_rotation = rotation;
		}

		public FancyMuzzleFlashType Type { get; set; } = FancyMuzzleFlashType.Standard;

		public Vector3 Size { get; set; } = Vector3.one;

		public FancyMuzzleFlasher CreateMuzzleFlash()
		{
			GameObject gameObject = new GameObject("Fancy muzzle flash");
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
			FancyMuzzleFlasher flasher = gameObject.AddComponent<FancyMuzzleFlasher>();
			flasher.type = Type;
			return flasher;
		}
	}
}
