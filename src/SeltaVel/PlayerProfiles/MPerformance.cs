namespace SeltaVel.PlayerProfiles
{
	/// <summary>
	/// Performance preferences of the player.
	/// </summary>
	public class MPerformance : ProfileModule<MPerformance.InternalData>
	{
		/// <summary>
		/// The game slows its simulation down rather than drop below this frame rate.
		/// </summary>
		public float DesiredMinimumFPS
		{
			get { return Internal.DesiredMinimumFPS; }
			set { Internal.DesiredMinimumFPS = value; }
		}

		public float ParticleFactor
		{
			get { return Internal.ParticleFactor; }
			set { Internal.ParticleFactor = value; }
		}

		public float TrailLengthFactor
		{
			get { return Internal.TrailLengthFactor; }
			set { Internal.TrailLengthFactor = value; }
		}

		protected override string FilenameAndExtension => "profile.performance";

		public class InternalData
		{
			public float DesiredMinimumFPS = 20f;

			public float ParticleFactor = 1f;

			public float TrailLengthFactor = 1f;
		}
	}
}
