/*
 * Sound commands with explicit values: None is 0, Play is 1 and Stop is 2.
 */
namespace SeltaVel.Blocks.SoundBlocks
{
	public enum SoundAction
	{
		None = 0,
		Play = 1,
		Stop = 2
	}
}
