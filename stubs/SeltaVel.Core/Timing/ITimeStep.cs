// Replacement for the framework's ITimeStep (the time passed in one update), written from its callers.
namespace SeltaVel.Core.Timing
{
	public interface ITimeStep
	{
		float DeltaTime { get; }

		ISectorTimeStep GetSectorTimeStep(TimeAdjuster adjuster);
	}
}
