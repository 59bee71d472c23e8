/*
 * Holds the queue until Time has passed on a ticker started by the first Run call; the ticker
 * belongs to the instance, so each wait step times itself.
 */
using SeltaVel.Core.Widgets;

namespace SeltaVel.Boot.Instructions
{
	public class BootInstruction_Wait : AbstractBootInstruction
	{
		public float Time { get; set; } = 5f;
		private RealTime _ticker = new RealTime();
		public override InstructionState Run()
		{
			if (this._ticker.NeverSet())
			{
				this._ticker.Now();
			}
			if (this._ticker.Since > this.Time)
			{
				return InstructionState.Done;
			}
			return InstructionState.InProgress;
		}
	}
}
