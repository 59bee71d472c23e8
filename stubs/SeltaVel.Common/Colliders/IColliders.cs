// Replacement for the framework's IColliders, written from its callers.

namespace SeltaVel.Common.Colliders
{
	/// <summary>
	/// A construct's colliders module.
	/// </summary>
	public interface IColliders : ICollidersRestricted
	{
		bool SetEnabled(bool enabled);
		void ScrappingBegins();
	}
}
