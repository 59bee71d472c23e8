// Replacement for the framework's ISchedulerRestricted, written from its callers.
using System;
using SeltaVel.Core.Timing;

namespace SeltaVel.Common.Scheduling
{
	/// <summary>
	/// What a block may ask of its construct's scheduler: to have its functions called at the
	/// construct's updates and at fixed rates, and to stop.
	/// </summary>
	public interface ISchedulerRestricted
	{
		OneTimeCaller OneTimeCaller { get; }

		void RegisterForBeforeFixedUpdate(Action<ITimeStep> fn);
		void UnregisterForBeforeFixedUpdate(Action<ITimeStep> fn);
		void RegisterForFixedUpdate(Action<ITimeStep> fn);
		void UnregisterForFixedUpdate(Action<ITimeStep> fn);
		void RegisterForFixedUpdate(Action<ISectorTimeStep> fn);
		void UnregisterForFixedUpdate(Action<ISectorTimeStep> fn);
		void RegisterOrUnregisterForFixedUpdate(Action<ITimeStep> fn, IBlockStateChange change);
		SchedulerToggle FixedUpdate(Action<ITimeStep> fn);
		void RegisterForFixedUpdateLast(Action<ITimeStep> fn);
		void UnregisterForFixedUpdateLast(Action<ITimeStep> fn);
		void RegisterForUpdate(Action<ITimeStep> fn);
		void UnregisterForUpdate(Action<ITimeStep> fn);
		void RegisterForLateUpdate(Action fn);
		void UnregisterForLateUpdate(Action fn);
		void RegisterForHalfPerSecond(Action<ITimeStep> fn);
		void UnregisterForHalfPerSecond(Action<ITimeStep> fn);
		void RegisterFor1PerSecond(Action<ITimeStep> fn);
		void UnregisterFor1PerSecond(Action<ITimeStep> fn);
		void RegisterFor1PerSecond(Action<ISectorTimeStep> fn);
		void UnregisterFor1PerSecond(Action<ISectorTimeStep> fn);
		void RegisterFor5PerSecond(Action<ITimeStep> fn);
		void UnregisterFor5PerSecond(Action<ITimeStep> fn);
		void RegisterFor20PerSecond(Action<ITimeStep> fn);
		void UnregisterFor20PerSecond(Action<ITimeStep> fn);
		void RegisterForOnShiftEvent(Action fn);
		void UnregisterForOnShiftEvent(Action fn);
	}
}
