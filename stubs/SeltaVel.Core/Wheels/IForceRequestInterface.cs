// Replacement for the framework's IForceRequestInterface, written from its callers.

namespace SeltaVel.Core.Wheels
{
	/// <summary>The receiver of the forces a wheel works out.</summary>
	public interface IForceRequestInterface
	{
	}
}
