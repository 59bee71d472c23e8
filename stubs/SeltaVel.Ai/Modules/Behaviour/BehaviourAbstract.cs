// Replacement for the framework's BehaviourAbstract, written from its callers.
using System.Text;
using SeltaVel.Ai.Modules.Adjustment;
using SeltaVel.Ai.Modules.Behaviour.Interfaces;
using SeltaVel.Ai.Modules.Manoeuvre;
using SeltaVel.Ai.Targetting;

namespace SeltaVel.Ai.Modules.Behaviour
{
	/// <summary>
	/// An AI routine that chooses where to go, given the target, and hands the point to the manoeuvre.
	/// </summary>
	public abstract class BehaviourAbstract : AiBaseAbstract, IBehaviour
	{
		/// <summary>
		/// What the behaviour last said it was doing.
		/// </summary>
		public StringBuilder Messenger { get; } = new StringBuilder();

		/// <summary>
		/// Chooses the point to go to and steers there; false when it had nothing to do.
		/// </summary>
		public abstract bool Move(IAdjustment adjustment, IManoeuvre manoeuvre, SteerPoint p, TargetPositionInfo target, AiDisplayOptions display);
	}
}
