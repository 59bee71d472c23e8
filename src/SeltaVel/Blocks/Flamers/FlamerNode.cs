/*
 * Node governed by a Flamer block, built from its construct, 1000 and that block; destroying it
 * does nothing extra.
 */
using SeltaVel.Ftd.Constructs;

namespace SeltaVel.Blocks.Flamers
{
	public class FlamerNode : GovernedNode<Flamer>
	{
	    // Creation, Destruction ------------------------------------------------
		public FlamerNode(AllConstruct c, Flamer B) : base(c, 1000, B) {}

	    // Methods --------------------------------------------------------------
        protected override void OnNodeDestroy() { }
    }
}
