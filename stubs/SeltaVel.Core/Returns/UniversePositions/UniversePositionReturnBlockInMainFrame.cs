// Replacement for the framework's UniversePositionReturnBlockInMainFrame (the universe position of a block, through the main frame, while the block is alive), written from its callers.
using SeltaVel.Core.Returns.Interfaces;
using SeltaVel.Core.Returns.Positions;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;

namespace SeltaVel.Core.Returns.UniversePositions
{
	public class UniversePositionReturnBlockInMainFrame : UniversePositionReturnAbstract
	{
		private readonly PositionReturnBlock _block;

		public UniversePositionReturnBlockInMainFrame(IBlockForReturns block)
		{
			_block = new PositionReturnBlock(block);
		}

		public override Vector3d Position => PlanetList.MainFrame.FramePositionToUniversalPosition(_block.Position);

		public override bool Valid => _block.Valid;
	}
}
