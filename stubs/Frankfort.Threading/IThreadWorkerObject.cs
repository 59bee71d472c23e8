// Replacement for Frankfort.Threading's IThreadWorkerObject, written from its callers.
namespace Frankfort.Threading
{
	/// <summary>
	/// A piece of work a scheduler runs on a worker thread.
	/// </summary>
	public interface IThreadWorkerObject
	{
		void ExecuteThreadedWork();

		void AbortThreadedWork();
	}
}
