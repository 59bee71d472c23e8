/*
 * Holds one tutorial step: its instruction, display text, voice-over and optional marker position.
 * By default CanDoIt returns false and DoItForMe does nothing, and subclasses can override both.
 */
using SeltaVel.Core.LearningFrameworks;
using SeltaVel.Core.Types;

namespace SeltaVel.Ftd.LearningMaterial.BuildingInstructions
{
	public class StillToDoAction : IStillToDoAction
	{
		public VoiceOver VoiceOver { get; set; }

		public string Text { get; }

		/// <summary>
		/// Null unless a subclass sets it.
		/// </summary>
		public Vector3i? MarkerPosition { get; protected set; }

		public IInstruction Instruction;

		public StillToDoAction(IInstruction instruction, string text)
		{
			this.Text = text;
			this.Instruction = instruction;
		}

		public virtual bool CanDoIt()
		{
			return false;
		}

		public virtual void DoItForMe()
		{
		}
	}
}
