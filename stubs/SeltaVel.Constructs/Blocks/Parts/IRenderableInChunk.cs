// Replacement for the framework's IRenderableInChunk, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Constructs.Blocks.Parts
{
	public interface IRenderableInChunk
	{
	}
}
