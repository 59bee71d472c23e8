// Replacement for the framework's IChunks, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.ChunkCreators
{
	public interface IChunks
	{
	}
}
