/*
 * Compressor subtype that adds nothing to the Compressor base.
 */
namespace SeltaVel.Blocks.Flamers
{
    public class ElectricalCompressor : Compressor
    {
    }
}
