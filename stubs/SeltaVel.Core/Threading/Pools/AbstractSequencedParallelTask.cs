// Replacement for the framework's AbstractSequencedParallelTask (a pool task that runs one step on each of its objects, the objects side by side), written from its callers and subclasses.
using System.Threading.Tasks;
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Threading.Pools
{
	public abstract class AbstractSequencedParallelTask<T> : AbstractSequencedTask<T> where T : class
	{
		/// <summary>Runs the step on all objects at once, spread over the thread pool, and returns when every one is done.</summary>
		public override void Perform(ITimeStep dt)
		{
			Parallel.ForEach(Snapshot(), obj => PerformOnObject(dt, obj));
		}
	}
}
