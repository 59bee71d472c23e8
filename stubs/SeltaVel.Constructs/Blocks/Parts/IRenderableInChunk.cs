// Replacement for the framework's IRenderableInChunk, written from its callers.
using UnityEngine;

namespace SeltaVel.Constructs.Blocks.Parts
{
	/// <summary>
	/// Something drawn as part of its construct's merged chunk meshes.
	/// </summary>
	public interface IRenderableInChunk
	{
		Vector3 LocalPosition { get; }
		Quaternion LocalRotation { get; }
		BlockChunkStuff ChunkStuff { get; }
		bool NeedsRendering { get; }
	}
}
