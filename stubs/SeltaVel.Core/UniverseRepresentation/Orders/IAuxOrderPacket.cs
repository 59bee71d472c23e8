// Replacement for the framework's IAuxOrderPacket (extra data carried by an order, released when the order is done), written from its callers and implementers.
namespace SeltaVel.Core.UniverseRepresentation.Orders
{
	public interface IAuxOrderPacket
	{
		void FinishedWith();
	}
}
