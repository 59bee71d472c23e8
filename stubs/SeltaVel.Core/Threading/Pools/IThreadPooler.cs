// Replacement for the framework's IThreadPooler (a pool of jobs run in phases), written from its callers.
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Threading.Pools
{
	public interface IThreadPooler
	{
		TaskPoolPhase[] Phases { get; }

		TaskPoolPhase LastPhase { get; }
	}
}
