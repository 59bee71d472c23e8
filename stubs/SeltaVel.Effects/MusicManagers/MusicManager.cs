// Replacement for the framework's music manager, written from its callers.
using System.Collections.Generic;
using SeltaVel.Core.Timing;

namespace SeltaVel.Effects.MusicManagers
{
	/// <summary>
	/// The music library, by source, and the event asking everything with a say to add its music
	/// requests when a song is chosen.
	/// </summary>
	public class MusicManager
	{
		private readonly Dictionary<string, List<FtdSong>> _library = new Dictionary<string, List<FtdSong>>();

		public GameEventWithArgument<SongSelector<FtdSong>> OnSelectionOfMusic { get; } = new GameEventWithArgument<SongSelector<FtdSong>>();

		public void AddToLibrary(string source, FtdSong song)
		{
			lock (_library)
			{
				List<FtdSong> songs;
				if (!_library.TryGetValue(source, out songs))
				{
					songs = new List<FtdSong>();
					_library.Add(source, songs);
				}
				songs.Add(song);
			}
		}

		public SongSelector<FtdSong> GatherRequests()
		{
			SongSelector<FtdSong> selector = new SongSelector<FtdSong>();
			OnSelectionOfMusic.Trigger(selector);
			return selector;
		}
	}
}
