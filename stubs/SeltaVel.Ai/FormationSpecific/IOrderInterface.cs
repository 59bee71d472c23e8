// Replacement for the framework's IOrderInterface, written from its callers.
using SeltaVel.Core.Returns;

namespace SeltaVel.Ai.FormationSpecific
{
	/// <summary>
	/// A list of move orders an AI follows.
	/// </summary>
	public interface IOrderInterface
	{
		/// <summary>The point of the order being carried out, or null when there is none.</summary>
		IUniversalTransformReturn CurrentPoint { get; }
	}
}
