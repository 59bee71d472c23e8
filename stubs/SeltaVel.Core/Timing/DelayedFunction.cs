// Replacement for the framework's DelayedFunction (a function called again each time its period of game time has passed), written from its callers.
using System;

namespace SeltaVel.Core.Timing
{
	public class DelayedFunction<T>
	{
		public Action<T> FunctionToCall;

		public DelayedFunction()
		{
		}

		public DelayedFunction(Action<T> functionToCall, float period)
		{
			FunctionToCall = functionToCall;
			Period = period;
		}

		/// <summary>Seconds between calls.</summary>
		public float Period;

		/// <summary>Seconds before the first call; the period when not given.</summary>
		public float? FirstCallPeriod;

		/// <summary>Seconds left before the next call.</summary>
		public float TimeUntilCall;

		/// <summary>Lets go of the function, so that it is never called again.</summary>
		public void CleanUp()
		{
			FunctionToCall = null;
		}
	}
}
