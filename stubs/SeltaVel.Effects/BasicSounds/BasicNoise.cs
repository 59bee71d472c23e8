// Replacement for the framework's BasicNoise, written from its callers: it keeps its volume and
// plays nothing.
using UnityEngine;

namespace SeltaVel.Effects.BasicSounds
{
	/// <summary>
	/// A looping background sound whose volume its subclass sets each frame. Nothing is played
	/// here; the volume is kept.
	/// </summary>
	public abstract class BasicNoise : MonoBehaviour
	{
		public float Volume { get; set; }

		public virtual bool UseSoundPitchMaintainer
		{
			get { return false; }
		}

		protected abstract void SetClip();
	}
}
