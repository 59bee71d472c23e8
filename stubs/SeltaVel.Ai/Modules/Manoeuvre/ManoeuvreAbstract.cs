// Replacement for the framework's ManoeuvreAbstract, written from its callers.
using SeltaVel.Ai.Modules.Behaviour.Interfaces;

namespace SeltaVel.Ai.Modules.Manoeuvre
{
	/// <summary>
	/// An AI routine that steers its platform to the point the behaviour chose.
	/// </summary>
	public abstract class ManoeuvreAbstract : AiBaseAbstract, IManoeuvre
	{
		public bool MovementDisabled { get; private set; }

		protected abstract void SteerHere(SteerPoint point);

		public void GoHere(SteerPoint point)
		{
			if (C == null || MovementDisabled)
			{
				return;
			}
			point.OurPos = C.CentreOfMass;
			SteerHere(point);
		}

		public void DisableMovement()
		{
			MovementDisabled = true;
			OnMovementDisabled();
		}

		public virtual void OnMovementDisabled()
		{
		}
	}
}
