using SeltaVel.Core.Id;

namespace SeltaVel.Ftd.Planets.World.Areas
{
	/// <summary>
	/// Used by the map area to subscribe to a weather setting in the world specification that it can have.
	/// Each one has an associated likelihood, and upper and lower time point. The weather system will
	/// pick a weather randomly according to these parameters.
	/// </summary>
	public class WeatherSubscription
	{
		/// <summary>
		/// The id of the weather setting in the world specification
		/// </summary>
		public ObjectId SettingId { get; set; }

		/// <summary>
		/// Likelihood the weather will be picked
		/// </summary>
		public float Probability { get; set; }

		/// <summary>
		/// minimum lifespan
		/// </summary>
		public float MinDuration { get; set; }

		/// <summary>
		/// maximum lifespan
		/// </summary>
		public float MaxDuration { get; set; }

		/// <summary>
		/// Constructor with some defaults
		/// </summary>
		public WeatherSubscription()
		{
			// These are the defaults for editor-created subscriptions. They give durations of 60
			// to 359 seconds when picked, as truncated by Random.Next.
			this.Probability = 0.1f;
			this.MinDuration = 60f;
			this.MaxDuration = 360f;
		}
	}
}
