// Replacement for the framework's IChunkControlled (something whose chunks are shown through chunk controls), written from its implementer.
namespace SeltaVel.Common.ChunkControls
{
	/// <summary>Marks MainConstruct as shown through chunk controls; nothing is asked of it through this interface.</summary>
	public interface IChunkControlled
	{
	}
}
