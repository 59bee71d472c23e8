// Replacement for the framework's ITimer (a time step seen as the timer that made it), written from its callers.
namespace SeltaVel.Core.Timing
{
	/// <summary>A time step, taken as the timer giving the seconds that passed; every TimeStep is one.</summary>
	public interface ITimer : ITimeStep
	{
	}
}
