/*
 * Feeler for heart stone nodes that only forwards its node to the generic feeler.
 */
namespace SeltaVel.Blocks.Heartstones
{
	public class HeartStoneFeeler : GenericFeeler<HeartStoneNode>
	{
		public HeartStoneFeeler(HeartStoneNode node) : base(node)
		{
		}
	}
}
