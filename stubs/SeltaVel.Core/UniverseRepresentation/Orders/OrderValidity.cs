// Replacement for the framework's OrderValidity (what fetching the current order found), written from its callers.
namespace SeltaVel.Core.UniverseRepresentation.Orders
{
	public enum OrderValidity
	{
		/// <summary>There is no order.</summary>
		None,

		/// <summary>The order is fetched for the first time.</summary>
		New,

		/// <summary>The order was fetched before and is still under way.</summary>
		Current,

		/// <summary>The order's point has been reached.</summary>
		Arrived
	}
}
