// Replacement for the framework's MusicHashTagHelp, written from its callers.
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Effects.MusicManagers
{
	/// <summary>
	/// Help texts for the song hashtag fields of the editors, in the chosen language.
	/// </summary>
	public static class MusicHashTagHelp
	{
		private static readonly ILocFile _locFile = Loc.GetFile("Effects_MusicHashTagHelp");

		public static string HashTagFieldDescription
		{
			get { return _locFile.Get("HashTagFieldDescription", "Write hashtags separated by spaces, such as #calm #war. A number in square brackets after a tag weights it, such as #war[10]; a tag without one weighs 1."); }
		}

		public static string PlanetSongUsage
		{
			get { return _locFile.Get("PlanetSongUsage", "These songs are asked for everywhere on this planet."); }
		}

		public static string InstanceSongUsage
		{
			get { return _locFile.Get("InstanceSongUsage", "These songs are asked for while this instance is being played."); }
		}

		public static string WeatherSongUsage
		{
			get { return _locFile.Get("WeatherSongUsage", "These songs are asked for while this weather is showing."); }
		}

		public static string ForceSongUsage
		{
			get { return _locFile.Get("ForceSongUsage", "These songs are asked for while this vehicle is near the player."); }
		}
	}
}
