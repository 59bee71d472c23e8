// Replacement for the framework's ConstructSchedulerCommon, written from its callers.
using System;
using System.Collections.Generic;
using SeltaVel.Common.Modules;
using SeltaVel.Core.Timing;

namespace SeltaVel.Common.Scheduling
{
	/// <summary>
	/// A construct's scheduler: the module that calls the functions registered with it at each of the
	/// construct's updates, and at fixed rates counted in the construct's fixed-update time.
	/// </summary>
	public class ConstructSchedulerCommon<TConstruct, TBlock, TBlockPart> : AbstractMainConstructModule<TConstruct, TBlock, TBlockPart>, IScheduler
	{
		private class Periodic
		{
			public readonly float Period;
			public float Elapsed;
			public readonly List<Action<ITimeStep>> Functions = new List<Action<ITimeStep>>();
			public readonly List<Action<ISectorTimeStep>> SectorFunctions = new List<Action<ISectorTimeStep>>();

			public Periodic(float period)
			{
				Period = period;
			}
		}

		private readonly List<Action<ITimeStep>> _beforeFixed = new List<Action<ITimeStep>>();
		private readonly List<Action<ITimeStep>> _fixed = new List<Action<ITimeStep>>();
		private readonly List<Action<ISectorTimeStep>> _fixedSector = new List<Action<ISectorTimeStep>>();
		private readonly List<Action<ITimeStep>> _fixedTwo = new List<Action<ITimeStep>>();
		private readonly List<Action<ITimeStep>> _fixedThree = new List<Action<ITimeStep>>();
		private readonly List<Action<ITimeStep>> _fixedLast = new List<Action<ITimeStep>>();
		private readonly List<Action<ITimeStep>> _update = new List<Action<ITimeStep>>();
		private readonly List<Action> _late = new List<Action>();
		private readonly List<Action> _onShift = new List<Action>();
		private DelayedFunctionCaller<ITimeStep> _repeating = new DelayedFunctionCaller<ITimeStep>();
		private readonly Periodic _halfPerSecond = new Periodic(2f);
		private readonly Periodic _onePerSecond = new Periodic(1f);
		private readonly Periodic _fivePerSecond = new Periodic(0.2f);
		private readonly Periodic _twentyPerSecond = new Periodic(0.05f);

		public OneTimeCaller OneTimeCaller { get; } = new OneTimeCaller();

		public ConstructSchedulerCommon(TConstruct construct) : base(construct)
		{
		}

		private static void Add<T>(List<T> list, T fn)
		{
			if (fn != null && !list.Contains(fn))
			{
				list.Add(fn);
			}
		}

		private static void Run(List<Action<ITimeStep>> list, ITimeStep dt)
		{
			if (list.Count == 0)
			{
				return;
			}
			foreach (Action<ITimeStep> fn in list.ToArray())
			{
				fn(dt);
			}
		}

		private static void Run(List<Action<ISectorTimeStep>> list, ISectorTimeStep dt)
		{
			if (list.Count == 0)
			{
				return;
			}
			foreach (Action<ISectorTimeStep> fn in list.ToArray())
			{
				fn(dt);
			}
		}

		private static void Run(List<Action> list)
		{
			if (list.Count == 0)
			{
				return;
			}
			foreach (Action fn in list.ToArray())
			{
				fn();
			}
		}

		private static void Run(Periodic periodic, ITimeStep dt, ISectorTimeStep sectorDt)
		{
			periodic.Elapsed += dt.DeltaTime;
			if (periodic.Elapsed < periodic.Period)
			{
				return;
			}
			periodic.Elapsed -= periodic.Period;
			if (periodic.Elapsed > periodic.Period)
			{
				periodic.Elapsed = 0f;
			}
			// Its functions are handed the time since their last call (a period), not this update's step.
			TimeStep step = new TimeStep(periodic.Period);
			Run(periodic.Functions, step);
			Run(periodic.SectorFunctions, step);
		}

		public void RegisterForBeforeFixedUpdate(Action<ITimeStep> fn) { Add(_beforeFixed, fn); }
		public void UnregisterForBeforeFixedUpdate(Action<ITimeStep> fn) { _beforeFixed.Remove(fn); }
		public void RegisterForFixedUpdate(Action<ITimeStep> fn) { Add(_fixed, fn); }
		public void UnregisterForFixedUpdate(Action<ITimeStep> fn) { _fixed.Remove(fn); }
		public void RegisterForFixedUpdate(Action<ISectorTimeStep> fn) { Add(_fixedSector, fn); }
		public void UnregisterForFixedUpdate(Action<ISectorTimeStep> fn) { _fixedSector.Remove(fn); }
		public void RegisterForFixedUpdateTwo(Action<ITimeStep> fn) { Add(_fixedTwo, fn); }
		public void UnregisterForFixedUpdateTwo(Action<ITimeStep> fn) { _fixedTwo.Remove(fn); }
		public void RegisterForFixedUpdateThree(Action<ITimeStep> fn) { Add(_fixedThree, fn); }
		public void UnregisterForFixedUpdateThree(Action<ITimeStep> fn) { _fixedThree.Remove(fn); }
		public void RegisterForFixedUpdateLast(Action<ITimeStep> fn) { Add(_fixedLast, fn); }
		public void UnregisterForFixedUpdateLast(Action<ITimeStep> fn) { _fixedLast.Remove(fn); }
		public void RegisterForUpdate(Action<ITimeStep> fn) { Add(_update, fn); }
		public void UnregisterForUpdate(Action<ITimeStep> fn) { _update.Remove(fn); }
		public void RegisterForLateUpdate(Action fn) { Add(_late, fn); }
		public void UnregisterForLateUpdate(Action fn) { _late.Remove(fn); }
		public void RegisterForHalfPerSecond(Action<ITimeStep> fn) { Add(_halfPerSecond.Functions, fn); }
		public void UnregisterForHalfPerSecond(Action<ITimeStep> fn) { _halfPerSecond.Functions.Remove(fn); }
		public void RegisterFor1PerSecond(Action<ITimeStep> fn) { Add(_onePerSecond.Functions, fn); }
		public void UnregisterFor1PerSecond(Action<ITimeStep> fn) { _onePerSecond.Functions.Remove(fn); }
		public void RegisterFor1PerSecond(Action<ISectorTimeStep> fn) { Add(_onePerSecond.SectorFunctions, fn); }
		public void UnregisterFor1PerSecond(Action<ISectorTimeStep> fn) { _onePerSecond.SectorFunctions.Remove(fn); }
		public void RegisterFor5PerSecond(Action<ITimeStep> fn) { Add(_fivePerSecond.Functions, fn); }
		public void UnregisterFor5PerSecond(Action<ITimeStep> fn) { _fivePerSecond.Functions.Remove(fn); }
		public void RegisterFor20PerSecond(Action<ITimeStep> fn) { Add(_twentyPerSecond.Functions, fn); }
		public void UnregisterFor20PerSecond(Action<ITimeStep> fn) { _twentyPerSecond.Functions.Remove(fn); }
		public void RegisterForOnShiftEvent(Action fn) { Add(_onShift, fn); }
		public void UnregisterForOnShiftEvent(Action fn) { _onShift.Remove(fn); }

		public void RegisterOrUnregisterForFixedUpdate(Action<ITimeStep> fn, IBlockStateChange change)
		{
			if (change.IsAvailableToConstruct)
			{
				RegisterForFixedUpdate(fn);
			}
			else if (change.IsLostToConstructOrConstructLost)
			{
				UnregisterForFixedUpdate(fn);
			}
		}

		public SchedulerToggle FixedUpdate(Action<ITimeStep> fn)
		{
			return new SchedulerToggle(() => RegisterForFixedUpdate(fn), () => UnregisterForFixedUpdate(fn));
		}

		/// <summary>
		/// Keeps a repeating function until it is stopped.
		/// </summary>
		/// <summary>Calls a delayed function of game time steps each time its period has passed in the fixed updates.</summary>
		public void StartRepeating(object repeatingFunction)
		{
			DelayedFunction<ITimeStep> function = repeatingFunction as DelayedFunction<ITimeStep>;
			if (function != null)
			{
				_repeating.Remove(function);
				_repeating.Add(function);
			}
		}

		public void StopRepeating(object repeatingFunction)
		{
			DelayedFunction<ITimeStep> function = repeatingFunction as DelayedFunction<ITimeStep>;
			if (function != null)
			{
				_repeating.Remove(function);
			}
		}

		public void BeforeFixedUpdate(ITimeStep dt)
		{
			Run(_beforeFixed, dt);
		}

		public void FixedUpdate(ITimeStep dt, ISectorTimeStep sectorDt)
		{
			Run(_fixed, dt);
			Run(_fixedSector, sectorDt);
			Run(_fixedTwo, dt);
			Run(_fixedThree, dt);
			Run(_twentyPerSecond, dt, sectorDt);
			Run(_fivePerSecond, dt, sectorDt);
			Run(_onePerSecond, dt, sectorDt);
			Run(_halfPerSecond, dt, sectorDt);
			_repeating.PassageOfTIme(dt);
			OneTimeCaller.Advance(dt.DeltaTime);
			Run(_fixedLast, dt);
		}

		public void Update(ITimeStep dt, ISectorTimeStep sectorDt)
		{
			Run(_update, dt);
		}

		public void LateUpdate()
		{
			Run(_late);
		}

		public void TransformShifted()
		{
			Run(_onShift);
		}

		protected override void CleanUp(CleanUpPhase phase)
		{
			if (phase != CleanUpPhase.FinalCleanUp)
			{
				return;
			}
			_beforeFixed.Clear();
			_fixed.Clear();
			_fixedSector.Clear();
			_fixedTwo.Clear();
			_fixedThree.Clear();
			_fixedLast.Clear();
			_update.Clear();
			_late.Clear();
			_onShift.Clear();
			_repeating = new DelayedFunctionCaller<ITimeStep>();
			_halfPerSecond.Functions.Clear();
			_onePerSecond.Functions.Clear();
			_onePerSecond.SectorFunctions.Clear();
			_fivePerSecond.Functions.Clear();
			_twentyPerSecond.Functions.Clear();
			OneTimeCaller.Clear();
		}
	}
}
