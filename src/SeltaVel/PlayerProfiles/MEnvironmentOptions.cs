namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Environment preferences of the player, used in the designer and custom battles.
	/// </summary>
	public class MEnvironmentOptions : ProfileModule<MEnvironmentOptions.InternalData>
	{
		public int Seagulls
		{
			get { return Internal.Seagulls; }
			set { Internal.Seagulls = value; }
		}

		public bool IsTimeFixed
		{
			get { return Internal.IsTimeFixed; }
			set { Internal.IsTimeFixed = value; }
		}

		/// <summary>
		/// Time of day, in hours, while the time is fixed.
		/// </summary>
		public float FixedTime
		{
			get { return Internal.FixedTime; }
			set { Internal.FixedTime = value; }
		}

		public bool IsWeatherFixed
		{
			get { return Internal.IsWeatherFixed; }
			set { Internal.IsWeatherFixed = value; }
		}

		public float FixedWeather
		{
			get { return Internal.FixedWeather; }
			set { Internal.FixedWeather = value; }
		}

		public float WaveFactor
		{
			get { return Internal.WaveFactor; }
			set { Internal.WaveFactor = value; }
		}

		protected override string FilenameAndExtension => "profile.environment";

		public class InternalData
		{
			public int Seagulls = 12;

			public bool IsTimeFixed = false;

			public float FixedTime = 12f;

			public bool IsWeatherFixed = false;

			public float FixedWeather = 0f;

			public float WaveFactor = 1f;
		}
	}
}
