// Replacement for the framework's ModeChangeSequence, written from its callers.

namespace SeltaVel.Common.Modes
{
	/// <summary>
	/// The steps of one change of game mode: before the change, as the new mode wakes, and as it starts.
	/// </summary>
	public abstract class ModeChangeSequence
	{
		public virtual void PriorToChange()
		{
		}

		public virtual void AwakeFromChange()
		{
		}

		public virtual void StartFromChange()
		{
		}
	}
}
