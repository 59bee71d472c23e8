// Replacement for the framework's ITransparentRegion, written from its callers.

namespace SeltaVel.Environments.Oceans.Transparency
{
	/// <summary>
	/// A region through which the ocean surface is not drawn, such as the air-filled inside of a hull.
	/// </summary>
	public interface ITransparentRegion
	{
	}
}
