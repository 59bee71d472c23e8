// Replacement for the framework's DontDisplayIf, written from its callers.

namespace SeltaVel.Constructs.Blocks.Parts
{
	public enum DontDisplayIf
	{
		None,
		OnlyDoChunksOfAliveBlocks,
		OnlyRenderChunksInTheMainRenderPassAndNoOther,
		Damaged,
		Void,
		Player,
		Never,
		NotBrightestInTheScene,
		allBlocksMarked,
		mimicBlocks,
		Nothing,
		CLEAR
	}
}
