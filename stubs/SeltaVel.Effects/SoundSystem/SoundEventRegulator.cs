// Replacement for the framework's SoundEventRegulator, written from its callers.
using System.Collections.Generic;

namespace SeltaVel.Effects.SoundSystem
{
	/// <summary>
	/// Lets at most a given number of the sounds that share it play at the same moment (within one
	/// second of game time here).
	/// </summary>
	public class SoundEventRegulator
	{
		private readonly Queue<float> _recent = new Queue<float>();

		public SoundEventRegulator(int maximumAtOnce)
		{
			MaximumAtOnce = maximumAtOnce;
		}

		public int MaximumAtOnce { get; private set; }

		public bool TryStart(float time, float window = 1f)
		{
			lock (_recent)
			{
				while (_recent.Count > 0 && time - _recent.Peek() >= window)
				{
					_recent.Dequeue();
				}
				if (_recent.Count >= MaximumAtOnce)
				{
					return false;
				}
				_recent.Enqueue(time);
				return true;
			}
		}
	}
}
