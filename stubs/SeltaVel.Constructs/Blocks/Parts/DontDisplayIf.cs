// Replacement for the framework's DontDisplayIf, written from its callers.
using System;

namespace SeltaVel.Constructs.Blocks.Parts
{
	/// <summary>
	/// When a renderable is not drawn in its construct's chunks.
	/// </summary>
	[Flags]
	public enum DontDisplayIf
	{
		None = 0,
		OnlyDoChunksOfAliveBlocks = 1,
		OnlyRenderChunksInTheMainRenderPassAndNoOther = 2,
		Damaged = 4,
		Void = 8,
		Player = 16,
		Never = 32,
		NotBrightestInTheScene = 64,
		allBlocksMarked = 128,
		mimicBlocks = 256,
		Nothing = 512,
		CLEAR = 1024
	}
}
