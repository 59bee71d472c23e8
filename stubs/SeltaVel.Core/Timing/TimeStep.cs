// Replacement for the framework's TimeStep (a time step of a given length), written from its callers.
namespace SeltaVel.Core.Timing
{
	public class TimeStep : ITimer, ISectorTimeStep
	{
		public float DeltaTime { get; }

		public TimeStep(float deltaTime)
		{
			DeltaTime = deltaTime;
		}

		public ISectorTimeStep GetSectorTimeStep(TimeAdjuster adjuster)
		{
			return this;
		}
	}
}
