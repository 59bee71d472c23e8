/*
 * Empty connected type info, used as the heart stone type parameter.
 */
namespace SeltaVel.Blocks.Heartstones
{
	public class HeartStoneConnectedTypeInfo : ConnectedTypeInfo
	{
	}
}
