// Replacement for the framework's SpecialSound, written from its callers: it keeps the noise it
// would play and plays nothing.
using UnityEngine;

namespace SeltaVel.Effects.SpecialSounds
{
	/// <summary>
	/// A sound made by many sources at once, of which only the loudest as heard by the listener is
	/// played. Each frame NoiseHere takes a source when it is heard louder than the one taken so far
	/// (and then returns true); the source's velocity can then be given. Nothing is played here.
	/// </summary>
	public abstract class SpecialSound
	{
		private int _frame = -1;

		public static Vector3 PositionOfListener { get; set; }

		public static Vector3 VelocityOfListener { get; set; }

		public Vector3 PositionOfSource { get; private set; }

		public Vector3 VelocityOfSource { get; set; }

		public float Volume { get; private set; }

		public float Pitch { get; private set; }

		public bool NoiseHere(Vector3 position, float volume, float pitch = 1f)
		{
			float heard = volume / (1f + (position - PositionOfListener).magnitude);
			if (_frame == Time.frameCount && heard <= Volume / (1f + (PositionOfSource - PositionOfListener).magnitude))
			{
				return false;
			}
			_frame = Time.frameCount;
			PositionOfSource = position;
			Volume = volume;
			Pitch = pitch;
			VelocityOfSource = Vector3.zero;
			return true;
		}
	}
}
