// Replacement for the framework's KeyInjectorProvideAHitOnThisKey (a simulated press of one key), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Interp
{
	/// <summary>Makes the input read as if the key had been hit once.</summary>
	public class KeyInjectorProvideAHitOnThisKey
	{
		public readonly KeyCode Key;

		public KeyInjectorProvideAHitOnThisKey(KeyCode key)
		{
			Key = key;
		}
	}
}
