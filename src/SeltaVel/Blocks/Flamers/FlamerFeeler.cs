/*
 * Feeler for flamer nodes that passes its sender straight to GenericFeeler.
 */
namespace SeltaVel.Blocks.Flamers
{
	public class FlamerFeeler : GenericFeeler<FlamerNode>
	{
		public FlamerFeeler(FlamerNode sender) : base(sender) {}						
	}
	
}
