// Replacement for the framework's ExplosionVisualiser, written from its callers: it shows and
// plays nothing.
using SeltaVel.Effects.SoundSystem;
using UnityEngine;

namespace SeltaVel.Effects.Explosions
{
	/// <summary>
	/// Shows explosions of a given tier at a place, with a sound. Nothing is shown or played here.
	/// </summary>
	public class ExplosionVisualiser
	{
		public static ExplosionVisualiser Instance { get; } = new ExplosionVisualiser();

		public void MakeExplosion(float tier, Vector3 position, IAudioClip sound = null, bool playSound = true)
		{
		}
	}
}
