// Replacement for the framework's handle on one scheduled function, written from the callers of ISchedulerRestricted.FixedUpdate.
using System;

namespace SeltaVel.Common.Scheduling
{
	/// <summary>
	/// A function and the calls that put it on or take it off a schedule.
	/// </summary>
	public class SchedulerToggle
	{
		private readonly Action _register;
		private readonly Action _unregister;

		public SchedulerToggle(Action register, Action unregister)
		{
			_register = register;
			_unregister = unregister;
		}

		/// <summary>
		/// Puts the function on the schedule when its block becomes available to the construct, and
		/// takes it off when the block is lost.
		/// </summary>
		public void Toggle(IBlockStateChange change)
		{
			if (change.IsAvailableToConstruct)
			{
				_register();
			}
			else if (change.IsLostToConstructOrConstructLost)
			{
				_unregister();
			}
		}
	}
}
