/*
 * Adds nothing to ConnectedTypeInfo; it is the ring shield's distinct generic type argument.
 */
namespace SeltaVel.Blocks.RingShields
{
	public class RingShieldConnectedTypeInfo : ConnectedTypeInfo
	{
	}
}
