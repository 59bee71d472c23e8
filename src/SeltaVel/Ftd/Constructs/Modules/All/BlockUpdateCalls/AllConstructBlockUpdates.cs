/*
 * Turns block additions and removals on a construct into change events keyed by block type. FlowUp
 * passes each change on to the main construct's restricted update channel, and it does so only
 * when this construct is not itself the main one.
 */
using SeltaVel.Common.ChangeEvents;
using SeltaVel.Common.Modules;
using SeltaVel.Modding;
using SeltaVel.Ftd;
using SeltaVel.Ftd.Constructs;
using SeltaVel.Core.ChangeControl;

namespace SeltaVel.Ftd.Constructs.Modules.All.BlockUpdateCalls
{
	[ConstructModule(typeof(IChangeEvents), typeof(IChangeEventsRestricted))]
	public class AllConstructBlockUpdates : ChangeEventsBase<AllConstruct, Block, BlockPart>
	{
        
		
		public AllConstructBlockUpdates(AllConstruct C) :
			base(C)
		{
		}


		protected override void FlowUp(ChangeType type, int blockGroup)
		{
			if(!_construct.IsMain)
			{
				_construct.Main.UpdatesRestricted.ChangeMade(type, blockGroup);
			}
			
		}


		public override void LinkUpExternallyPriorToBlocksInitialising()
		{
		}


		protected override void CleanUp(CleanUpPhase phase)
		{
			base.CleanUp(phase);
		}


		public override void BlockAdded(Block block, Added addType)
		{
			// A block added by building is reported as buildingGui. Every other add type is
			// reported as add.
			ChangeMade(addType == Added.build ? ChangeType.buildingGui : ChangeType.add, block.GetBlockType());
		}


		public override void BlockRemoved(Block block, Removed removeType)
		{
			// Only a player removal counts as remove. Every other removal type is reported as
			// childRemove.
			ChangeMade(removeType == Removed.player ? ChangeType.remove : ChangeType.childRemove, block.GetBlockType());
		}
	}
}
