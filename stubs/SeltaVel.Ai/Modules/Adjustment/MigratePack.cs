// Replacement for the framework's MigratePack, written from its callers.

namespace SeltaVel.Ai.Modules.Adjustment
{
	/// <summary>
	/// Altitude limits for an AI, measured from what the reference type says; a limit left unset
	/// is not applied.
	/// </summary>
	public class MigratePack
	{
		public MigratePack(AltRefType reference)
		{
			Reference = reference;
		}

		public AltRefType Reference { get; private set; }

		public float? MinimumAltitudeAboveLand { get; set; }

		public float? MinimumAltitudeAboveWater { get; set; }

		public float? MaximumAltitude { get; set; }

		public float? TurningCircle { get; set; }

		public bool? DisableReverse { get; set; }

		public float? HeightOfLand { get; set; }

		public float? DepthOfWater { get; set; }
	}
}
