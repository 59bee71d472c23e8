/*
 * Contract for a block that can be told to play its sound immediately.
 */
namespace SeltaVel.Blocks.SoundBlocks
{
	public interface ISoundBlock
	{
		void PlayNow();
	}
}
