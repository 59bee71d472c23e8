// Replacement for the framework's ILowLods, written from its callers.

namespace SeltaVel.Common.Colliders
{
	/// <summary>
	/// A construct's low-detail chunks module.
	/// </summary>
	public interface ILowLods : ILowLodsRestricted
	{
		void SetLodEnabled(bool enabled);
		void SetSecondCamLodEnabled(bool enabled);
		void RerunAllColliders();
	}
}
