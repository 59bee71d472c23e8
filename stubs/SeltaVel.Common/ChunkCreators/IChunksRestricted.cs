// Replacement for the framework's IChunksRestricted, written from its callers.
using SeltaVel.Constructs.Blocks.Parts;

namespace SeltaVel.Common.ChunkCreators
{
	/// <summary>
	/// Where blocks tell a construct's chunks that they are to be drawn or have changed material.
	/// </summary>
	public interface IChunksRestricted
	{
		void RenderableAdded(IRenderableInChunk renderable);
		void BlockChangedChunkType(IRenderableInChunk renderable, int materialRuntimeId);
	}
}
