// Replacement for the framework's OrderValidity (what fetching the current order found), written from its callers.
namespace SeltaVel.Core.UniverseRepresentation.Orders
{
	public enum OrderValidity
	{
		/// <summary>There is no order.</summary>
		None,

		/// <summary>The order is under way.</summary>
		New,

		/// <summary>The order's point has been reached.</summary>
		Arrived
	}
}
