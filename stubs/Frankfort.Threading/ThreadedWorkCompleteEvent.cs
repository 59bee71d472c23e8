// Replacement for Frankfort.Threading's ThreadedWorkCompleteEvent, written from its callers.
namespace Frankfort.Threading
{
	/// <summary>
	/// Called on the main thread each time one work object has run.
	/// </summary>
	public delegate void ThreadedWorkCompleteEvent(IThreadWorkerObject finishedObj);
}
