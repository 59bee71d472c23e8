/*
 * Pairs a block with a local position and an above-water counting flag.
 */
using SeltaVel.Core.Types;

namespace SeltaVel.Ftd.Constructs.Modules.All.Shell
{
	public class BlockInShell
	{
		public Block B;

		public Vector3i LocalPosition;

		public bool CountedAboveTheWater;

		public BlockInShell(Block b, Vector3i lp)
		{
			B = b;
			LocalPosition = lp;
		}
	}
}
