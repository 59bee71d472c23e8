/*
 * Connection kinds for ring shields; Pipe is the only one.
 */
namespace SeltaVel.Blocks.RingShields
{
	public enum RingShieldConnectedTypes
	{
		Pipe
	}
}
