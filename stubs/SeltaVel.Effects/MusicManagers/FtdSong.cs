// Replacement for the framework's FtdSong, written from its callers.
using SeltaVel.Core.ImageFinder;

namespace SeltaVel.Effects.MusicManagers
{
	/// <summary>
	/// A song in the music library: the sound it plays.
	/// </summary>
	public class FtdSong
	{
		public FtdSong(ISound sound)
		{
			Sound = sound;
		}

		public ISound Sound { get; private set; }
	}
}
