// Replacement for the framework's IScheduler, written from its callers.
using System;
using SeltaVel.Core.Timing;

namespace SeltaVel.Common.Scheduling
{
	/// <summary>
	/// The whole of a construct's scheduler: what blocks may ask of it, and the calls by which the
	/// construct drives it each update.
	/// </summary>
	public interface IScheduler : ISchedulerRestricted
	{
		void RegisterForFixedUpdateTwo(Action<ITimeStep> fn);
		void UnregisterForFixedUpdateTwo(Action<ITimeStep> fn);
		void RegisterForFixedUpdateThree(Action<ITimeStep> fn);
		void UnregisterForFixedUpdateThree(Action<ITimeStep> fn);
		void StartRepeating(object repeatingFunction);
		void StopRepeating(object repeatingFunction);
		void BeforeFixedUpdate(ITimeStep dt);
		void FixedUpdate(ITimeStep dt, ISectorTimeStep sectorDt);
		void Update(ITimeStep dt, ISectorTimeStep sectorDt);
		void LateUpdate();
		void TransformShifted();
	}
}
