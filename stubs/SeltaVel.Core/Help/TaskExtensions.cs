// Replacement for the framework's TaskExtensions (lets a task run on without being awaited), written from its callers.
using System.Threading.Tasks;
using SeltaVel.Core.Logger;

namespace SeltaVel.Core.Help
{
	public static class TaskExtensions
	{
		/// <summary>Lets the task run on unawaited; a fault it ends with is logged rather than lost.</summary>
		public static void Forget(this Task task)
		{
			task.ContinueWith(t => AdvLogger.LogException("Unhandled exception in a task left to run on its own", t.Exception), TaskContinuationOptions.OnlyOnFaulted);
		}
	}
}
