/*
 * A ring shield feeler that only passes its sending node to GenericFeeler.
 */
namespace SeltaVel.Blocks.RingShields
{
	public class RingShieldFeeler : GenericFeeler<RingShieldNode>
	{
		public RingShieldFeeler(RingShieldNode sender) : base(sender)
		{
		}
	}
}
