// Replacement for the framework's ModeChangerBase, written from its callers.

namespace SeltaVel.Common.Modes
{
	/// <summary>
	/// Changes the game from one mode to another: the changer's own steps and the sequence's are
	/// run in turn, before the change, as the new mode wakes, and as it starts. Between the changer's clean-up and the
	/// sequence's own steps the old scene is left: the game's scene change event is raised there.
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
				SeltaVel.Core.Timing.GameEvents.SceneChange.Trigger();
				// What the old mode destroyed goes with its scene, before the new mode's objects are made.
				UnityEngine.FrameLoop.RunDestroys(false);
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
