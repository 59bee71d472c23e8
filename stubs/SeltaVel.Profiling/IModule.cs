// Replacement for the framework's IModule (a profiler module; the game makes one of each kind at start), written from its callers.
namespace SeltaVel.Profiling
{
	public interface IModule
	{
	}
}
