namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Sound preferences of the player.
	/// </summary>
	public class MAudio : ProfileModule<MAudio.InternalData>
	{
		public float SoundVolume
		{
			get { return Internal.SoundVolume; }
			set { Internal.SoundVolume = value; }
		}

		/// <summary>
		/// Music volume as a fraction of the sound volume.
		/// </summary>
		public float MusicVolume
		{
			get { return Internal.MusicVolume; }
			set { Internal.MusicVolume = value; }
		}

		/// <summary>
		/// Hashtags of the songs the player wants to hear.
		/// </summary>
		public string SongHashTags
		{
			get { return Internal.SongHashTags; }
			set { Internal.SongHashTags = value; }
		}

		protected override string FilenameAndExtension => "profile.audio";

		public class InternalData
		{
			public float SoundVolume = 1f;

			public float MusicVolume = 0.5f;

			public string SongHashTags = "";
		}
	}
}
