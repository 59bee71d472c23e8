// Replacement for the framework's ILowLodsRestricted, written from its callers.

namespace SeltaVel.Common.Colliders
{
	/// <summary>
	/// Whether a construct is drawn with its low-detail chunks for each camera.
	/// </summary>
	public interface ILowLodsRestricted
	{
		bool LodEnabled { get; }
		bool SecondCamLodEnabled { get; }
	}
}
