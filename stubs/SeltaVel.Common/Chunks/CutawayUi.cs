// Replacement for the framework's CutawayUi, written from its callers.
using SeltaVel.Common.ChunkControls;
using SeltaVel.Ui.Displayer.Types;

namespace SeltaVel.Common.Chunks
{
	/// <summary>
	/// The window where the player sets how a construct is cut away to show its inside: it works
	/// on the construct's chunk controls (their view limits and special view). It lays out
	/// nothing on the stand-in GUI.
	/// </summary>
	public class CutawayUi : GuiAbstractBase
	{
		public CutawayUi(IChunkControls chunkControls)
		{
			ChunkControls = chunkControls;
		}

		public IChunkControls ChunkControls { get; private set; }
	}
}
