// Replacement for the framework's ModeChangerBase, written from its callers.

namespace SeltaVel.Common.Modes
{
	/// <summary>
	/// Changes the game from one mode to another: the changer's own steps and the sequence's are
	/// run in turn, before the change, as the new mode wakes, and as it starts.
	/// </summary>
	public abstract class ModeChangerBase
	{
		public bool IsChanging { get; private set; }

		public ModeChangeSequence CurrentSequence { get; private set; }

		public IModeChangingOptions CurrentOptions { get; private set; }

		public void InitiateChangeSequence(ModeChangeSequence sequence, IModeChangingOptions options = null)
		{
			if (sequence == null || IsChanging)
			{
				return;
			}
			IsChanging = true;
			CurrentSequence = sequence;
			CurrentOptions = options ?? new BasicOptions();
			try
			{
				DoPrior();
				sequence.PriorToChange();
				DoAwake();
				sequence.AwakeFromChange();
				DoStart();
				sequence.StartFromChange();
			}
			finally
			{
				IsChanging = false;
			}
		}

		protected virtual void DoPrior()
		{
		}

		protected virtual void DoAwake()
		{
		}

		protected virtual void DoStart()
		{
		}
	}
}
