/*
 * Supplies the generic governed set manager with flamer factories: MakeNode builds a FlamerNode
 * for a construct and a Flamer block, and MakeFeeler wraps a node in a new FlamerFeeler.
 */
using SeltaVel.Ui.Displayer;
using SeltaVel.Ftd.Constructs;

namespace SeltaVel.Blocks.Flamers
{
	public class FlamerNodeSetManager : GovernedSetManager<FlamerNode, FlamerFeeler, FlamerConnectedTypeInfo, Flamer>
    {
		// Creation, Destruction ------------------------------------------------	
		public FlamerNodeSetManager(MainConstruct C) : base(C) {}

        // Methods --------------------------------------------------------------
        public override FlamerFeeler MakeFeeler(FlamerNode node)
		{
			return new FlamerFeeler(node);
		}

		public override FlamerNode MakeNode(AllConstruct C, Flamer B)
		{
			return new FlamerNode(C, B);
		}
	}
}
