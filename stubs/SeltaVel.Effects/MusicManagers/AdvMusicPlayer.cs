// Replacement for the framework's AdvMusicPlayer, written from its callers: it keeps what it is
// asked to play and plays nothing.
using UnityEngine;

namespace SeltaVel.Effects.MusicManagers
{
	/// <summary>
	/// The game's music player. It remembers the music asked for and why, and whether music is
	/// allowed; no sound is played.
	/// </summary>
	public class AdvMusicPlayer : MonoBehaviour
	{
		private static AdvMusicPlayer _singleton;

		public static MusicManager MusicManager { get; } = new MusicManager();

		/// <summary>
		/// The player the game start added to the game-state object, or a new one on its own object
		/// when none was added yet.
		/// </summary>
		public static AdvMusicPlayer GetSingleton()
		{
			if (_singleton == null)
			{
				_singleton = new GameObject("AdvMusicPlayer").AddComponent<AdvMusicPlayer>();
			}
			return _singleton;
		}

		private void Awake()
		{
			_singleton = this;
		}

		public bool MusicAllowed { get; private set; } = true;

		public MusicRequest SpecialRequest { get; private set; }

		public MusicRequest QueuedRequest { get; private set; }

		public SongSelector<FtdSong> LastSelection { get; private set; }

		public string LastReason { get; private set; }

		public void TriggerSpecial(MusicRequest request, string reason)
		{
			SpecialRequest = request;
			LastReason = reason;
		}

		public void TriggerSpecialQueued(MusicRequest request, string reason)
		{
			QueuedRequest = request;
			LastReason = reason;
		}

		public void TriggerAgain(string reason, float delay = 0f)
		{
			LastReason = reason;
			SpecialRequest = null;
			LastSelection = MusicManager.GatherRequests();
		}

		public void StopMusic()
		{
			SpecialRequest = null;
			QueuedRequest = null;
			MusicAllowed = false;
		}

		public void AllowMusic()
		{
			MusicAllowed = true;
		}
	}
}
