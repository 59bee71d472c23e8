// Replacement for the framework's IBlockAssembly, written from its callers.

namespace SeltaVel.Common.ChunkCreators.Chunks.Interfaces
{
	/// <summary>
	/// A block as the chunk makers put it together into a construct's meshes; blocks name it among their interfaces and nothing more is asked of them here.
	/// </summary>
	public interface IBlockAssembly
	{
	}
}
