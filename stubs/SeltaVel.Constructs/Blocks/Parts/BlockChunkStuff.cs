// Replacement for the framework's BlockChunkStuff, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Constructs.Blocks.Parts
{
	public class BlockChunkStuff
	{
	}
}
