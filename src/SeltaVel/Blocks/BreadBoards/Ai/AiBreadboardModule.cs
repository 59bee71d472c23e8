/*
 * Base for AI breadboard blocks. SetAiAndConstruct sets the construct, then the AI node, and calls
 * OnAiSet only when that node is non-null.
 */
using SeltaVel.Common.Circuits;
using SeltaVel.Ftd.Constructs;

namespace SeltaVel.Blocks.BreadBoards.Ai
{
	public abstract class AiBreadboardModule : BreadboardModule
	{
		public virtual void SetAiAndConstruct(AiNode ai, MainConstruct construct)
		{
			bool hasAi = ai != null;
			base.SetConstruct(construct);
			// The node is stored before the hook runs, so OnAiSet overrides can read _ai.
			this._ai = ai;
			if (hasAi)
			{
				this.OnAiSet();
			}
		}

		protected virtual void OnAiSet()
		{
		}

		public AiNode _ai;
	}
}
