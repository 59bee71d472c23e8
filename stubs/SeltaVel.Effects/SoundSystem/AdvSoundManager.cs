// Replacement for the framework's AdvSoundManager, written from its callers: it takes the sound
// requests it is given and plays nothing.

namespace SeltaVel.Effects.SoundSystem
{
	/// <summary>
	/// The pool that plays positional sounds. Nothing is played here: a request is accepted unless
	/// its regulator already has its fill, and the accepted ones are counted until Reset.
	/// </summary>
	public class AdvSoundManager
	{
		private int _accepted;
		private int _refused;

		public int Accepted
		{
			get { return _accepted; }
		}

		public int Refused
		{
			get { return _refused; }
		}

		public void PlaySound(SoundRequest request)
		{
			if (request == null)
			{
				return;
			}
			if (request.Regulator != null && !request.Regulator.TryStart(UnityEngine.Time.time))
			{
				_refused++;
				return;
			}
			_accepted++;
		}

		public void Reset()
		{
			_accepted = 0;
			_refused = 0;
		}
	}
}
