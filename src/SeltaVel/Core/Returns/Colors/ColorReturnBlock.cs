/*
 * Supplies a block's colour, read afresh on each access, and stays valid until the block is
 * deleted.
 */
using SeltaVel.Constructs.Blocks.Parts;
using SeltaVel.Core.Returns.Colors;
using UnityEngine;

namespace SeltaVel.Core.Returns.Colors
{
	public class ColorReturnBlock : ColorReturnAbstract
	{
		public override Color Color => this._block.GetColor(DontDisplayIf.None);
		public override bool Valid => this._block.IsNotDeleted;

		public ColorReturnBlock(Block b)
		{
			this._block = b;
		}
		private readonly Block _block;
	}
}
