// Replacement for Frankfort.Threading's ThreadPoolSchedulerEvent, written from its callers.
namespace Frankfort.Threading
{
	/// <summary>
	/// Called on the main thread once every work object given to a scheduler has run.
	/// </summary>
	public delegate void ThreadPoolSchedulerEvent(IThreadWorkerObject[] finishedObjects);
}
