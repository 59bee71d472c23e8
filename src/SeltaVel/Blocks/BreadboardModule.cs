/*
 * Two abstract bases, one for board components and one for board inputs, each holding the
 * MainConstruct that BreadBoard.RunBoard assigns before every board run.
 */
using SeltaVel.Common.Circuits;
using SeltaVel.Common.Circuits.ComponentTypes.Inputs;
using SeltaVel.Ftd.Constructs;
namespace SeltaVel.Blocks
{
	public abstract class BreadboardModule : Component
	{
		protected MainConstruct _construct;

		public void SetConstruct(MainConstruct construct)
		{
			this._construct = construct;
		}
	}
}
namespace SeltaVel.Blocks
{
	public abstract class BreadboardModuleInput : Input
	{
		protected MainConstruct _construct;
		public virtual void SetConstruct(MainConstruct construct)
		{
			this._construct = construct;
		}
	}
}
