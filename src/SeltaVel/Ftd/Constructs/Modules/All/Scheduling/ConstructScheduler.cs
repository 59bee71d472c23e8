/*
 * Registers as a main construct's scheduler module; all scheduling behaviour comes from
 * ConstructSchedulerCommon, and the constructor only passes the construct on.
 */
using SeltaVel.Common.Scheduling;
using SeltaVel.Modding;
using SeltaVel.Ftd;
using SeltaVel.Ftd.Constructs;

namespace SeltaVel.Ftd.Constructs.Modules.All.Scheduling
{
	[ConstructModule(typeof(IScheduler), typeof(ISchedulerRestricted))]
	public class ConstructScheduler : ConstructSchedulerCommon<MainConstruct, Block, BlockPart>
	{
		
		public ConstructScheduler(MainConstruct C) :
			base(C)
		{
		}
	}
}
