/*
 * Flamer-specific ConnectedTypeInfo used as a generic argument; it adds no members.
 */
namespace SeltaVel.Blocks.Flamers
{

	public class FlamerConnectedTypeInfo : ConnectedTypeInfo
	{
	}
}
