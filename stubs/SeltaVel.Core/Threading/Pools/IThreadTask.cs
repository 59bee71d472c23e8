// Replacement for the framework's IThreadTask (a job run each update by a task pool), written from its callers.
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Threading.Pools
{
	public interface IThreadTask
	{
		void Perform(ITimeStep dt);
	}
}
