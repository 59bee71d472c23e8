// Replacement for the framework's AI compliance record, written from the callers of AiVehicleManoeuvreCommonVariables.Compliance.
using SeltaVel.Core.Timing;

namespace SeltaVel.Ai.Common
{
	/// <summary>
	/// Whether the AI has the vehicle under control: each update it says whether it could steer,
	/// and the time spent without steering is counted until it can steer again.
	/// </summary>
	public class AiCompliance
	{
		public float TimeOutOfControl { get; private set; }

		public void Update(ISectorTimeStep dt, bool inControl)
		{
			TimeOutOfControl = inControl ? 0f : TimeOutOfControl + dt.DeltaTime;
		}

		/// <summary>
		/// True while the AI cannot steer; the time it has been so is given.
		/// </summary>
		public bool OutOfControl(out float timeOutOfControl)
		{
			timeOutOfControl = TimeOutOfControl;
			return TimeOutOfControl > 0f;
		}
	}
}
