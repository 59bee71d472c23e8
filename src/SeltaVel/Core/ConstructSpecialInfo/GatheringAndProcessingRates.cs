namespace SeltaVel.Core.ConstructSpecialInfo
{
	/// <summary>
	/// How fast a construct gathers material and what it spends doing so: the gathering rate, the
	/// energy or fuel used each second, and the power drawn.
	/// </summary>
	public class GatheringAndProcessingRates
	{
		public float ResourceRateFactor;

		public float EnergyUsedPerSecond;

		public float FuelUsedPerSecond;

		public float PowerBeingUsed;
	}
}
