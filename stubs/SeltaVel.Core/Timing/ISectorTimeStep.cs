// Replacement for the framework's ISectorTimeStep (the time step of one sector of an update), written from its callers.
namespace SeltaVel.Core.Timing
{
	public interface ISectorTimeStep
	{
		float DeltaTime { get; }
	}
}
