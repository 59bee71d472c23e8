/*
 * Base for AI input blocks. It stores the construct and then the AI node, with no follow-up hook.
 */
using SeltaVel.Common.Circuits;
using SeltaVel.Ftd.Constructs;

namespace SeltaVel.Blocks.BreadBoards.Ai
{
	public abstract class AiBreadboardModuleInput : BreadboardModuleInput
	{
		public void SetAiAndConstruct(AiNode ai, MainConstruct construct)
		{
			base.SetConstruct(construct);
			this._ai = ai;
		}

		public AiNode _ai;
	}
}
