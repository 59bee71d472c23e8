// Replacement for the framework's IOrderInterface, written from its callers.

namespace SeltaVel.Ai.FormationSpecific
{
	/// <summary>
	/// A list of move orders an AI follows.
	/// </summary>
	public interface IOrderInterface
	{
	}
}
