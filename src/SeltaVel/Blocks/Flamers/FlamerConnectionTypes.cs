/*
 * Four flamer connection kinds: Nozzel, Pipe, Compressor and Tank.
 */
namespace SeltaVel.Blocks.Flamers
{
	internal enum FlamerConnectionTypes
	{
		Nozzel,
		Pipe,
		Compressor,
		Tank
	}
}
