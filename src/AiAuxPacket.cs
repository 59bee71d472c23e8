/*
 * Implements the aux order packet with a FinishedWith that does nothing.
 */
using SeltaVel.Core.UniverseRepresentation.Orders;

public class AiAuxPacket : IAuxOrderPacket
{
    public void FinishedWith()
    {
    }
}
