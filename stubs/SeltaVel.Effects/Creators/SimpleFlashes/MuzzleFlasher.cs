// Replacement for the framework's MuzzleFlasher, written from its callers: it keeps its settings
// and shows nothing.
using UnityEngine;

namespace SeltaVel.Effects.Creators.SimpleFlashes
{
	/// <summary>
	/// A muzzle flash at a barrel's end. Firing shows nothing here.
	/// </summary>
	public class MuzzleFlasher : MonoBehaviour
	{
		public MuzzleFlashType type;

		public int numberOfInstances = 1;

		public float nominalScale = 1f;

		public float nominalLengthScale = 1f;

		public float flashTime = 0.05f;

		public void Fire()
		{
		}

		public void FireSeveral(int count)
		{
		}

		public void DeactivateAll()
		{
		}
	}
}
