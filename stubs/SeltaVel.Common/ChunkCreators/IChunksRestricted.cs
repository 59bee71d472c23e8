// Replacement for the framework's IChunksRestricted, written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Common.ChunkCreators
{
	public interface IChunksRestricted
	{
	}
}
