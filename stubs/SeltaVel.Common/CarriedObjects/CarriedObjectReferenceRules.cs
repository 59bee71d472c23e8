// Replacement for the framework's CarriedObjectReferenceRules, written from its callers.

namespace SeltaVel.Common.CarriedObjects
{
	/// <summary>
	/// How a carried object is shown: by default by its level of detail; or always in full
	/// detail, the fleet minimap included.
	/// </summary>
	public enum CarriedObjectReferenceRules
	{
		Default,
		HardBinaryInFleetMinimapFullDetail
	}
}
