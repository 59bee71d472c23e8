// Replacement for the framework's AltitudeOptions, written from its callers.

namespace SeltaVel.Ai.Modules.Behaviour
{
	/// <summary>
	/// What a behaviour's preferred altitude is measured from.
	/// </summary>
	public enum AltitudeOptions
	{
		/// <summary>The preferred altitude is metres above sea level.</summary>
		AboveSeaLevel,
		/// <summary>The preferred altitude is an offset from the height the vehicle settles at by itself.</summary>
		OffsetFromBestOptionForStability
	}
}
