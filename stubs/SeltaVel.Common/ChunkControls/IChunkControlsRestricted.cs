// Replacement for the framework's IChunkControlsRestricted, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.ChunkControls
{
	public interface IChunkControlsRestricted
	{
	}
}
