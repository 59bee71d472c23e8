namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Advanced graphics preferences of the player.
	/// </summary>
	public class MAdvGraphics : ProfileModule<MAdvGraphics.InternalData>
	{
		/// <summary>
		/// Clarity of the ocean water.
		/// </summary>
		public float ClarityFactor
		{
			get { return Internal.ClarityFactor; }
			set { Internal.ClarityFactor = value; }
		}

		public float SunIntensityFactor
		{
			get { return Internal.SunIntensityFactor; }
			set { Internal.SunIntensityFactor = value; }
		}

		public float LightIntensityFactor
		{
			get { return Internal.LightIntensityFactor; }
			set { Internal.LightIntensityFactor = value; }
		}

		public bool EnableHeadTorch
		{
			get { return Internal.EnableHeadTorch; }
			set { Internal.EnableHeadTorch = value; }
		}

		/// <summary>
		/// Let light fittings cast shadows.
		/// </summary>
		public bool ExtraShadows
		{
			get { return Internal.ExtraShadows; }
			set { Internal.ExtraShadows = value; }
		}

		/// <summary>
		/// Use the simpler ocean that does not need the graphics card.
		/// </summary>
		public bool ForceCpuOcean
		{
			get { return Internal.ForceCpuOcean; }
			set { Internal.ForceCpuOcean = value; }
		}

		protected override string FilenameAndExtension => "profile.advgraphics";

		public class InternalData
		{
			public float ClarityFactor = 1f;

			public float SunIntensityFactor = 1f;

			public float LightIntensityFactor = 1f;

			public bool EnableHeadTorch = false;

			public bool ExtraShadows = false;

			public bool ForceCpuOcean = false;
		}
	}
}
