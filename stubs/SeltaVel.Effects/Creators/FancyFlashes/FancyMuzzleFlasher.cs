// Replacement for the framework's FancyMuzzleFlasher, written from its callers: it keeps its
// settings and shows nothing.
using UnityEngine;

namespace SeltaVel.Effects.Creators.FancyFlashes
{
	/// <summary>
	/// A particle muzzle flash. Firing shows nothing here; the flasher keeps the scale of the last
	/// flash.
	/// </summary>
	public class FancyMuzzleFlasher : MonoBehaviour
	{
		public FancyMuzzleFlashType type;

		public float nominalScale = 1f;

		public float flashTime = 0.05f;

		public float LastScale { get; private set; }

		public void Fire()
		{
			Fire(1f);
		}

		public void Fire(float scale)
		{
			LastScale = scale;
		}

		public void FireSeveral(int count)
		{
		}
	}
}
