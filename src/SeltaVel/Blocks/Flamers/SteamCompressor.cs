/*
 * Compressor subtype that adds nothing to the Compressor base.
 */
using SeltaVel.Core.Constants;

namespace SeltaVel.Blocks.Flamers
{

    public class SteamCompressor : Compressor
	{
	}
}
