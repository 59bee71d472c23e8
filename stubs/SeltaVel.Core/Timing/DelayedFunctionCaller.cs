// Replacement for the framework's DelayedFunctionCaller (calls each of its functions whenever the function's period has passed), written from its callers.
using System.Collections.Generic;

namespace SeltaVel.Core.Timing
{
	public class DelayedFunctionCaller<T> where T : ITimeStep
	{
		readonly List<DelayedFunction<T>> _functions = new List<DelayedFunction<T>>();

		public void Add(DelayedFunction<T> function)
		{
			function.TimeUntilCall = function.FirstCallPeriod ?? function.Period;
			_functions.Add(function);
		}

		public void Remove(DelayedFunction<T> function)
		{
			_functions.Remove(function);
		}

		/// <summary>Counts the step's time off every function and calls those whose time has come, with this step.</summary>
		public void PassageOfTIme(T step)
		{
			foreach (DelayedFunction<T> function in _functions.ToArray())
			{
				function.TimeUntilCall -= step.DeltaTime;
				if (function.TimeUntilCall > 0f)
				{
					continue;
				}
				function.TimeUntilCall += function.Period;
				if (function.TimeUntilCall <= 0f)
				{
					function.TimeUntilCall = function.Period;
				}
				if (function.FunctionToCall != null)
				{
					function.FunctionToCall(step);
				}
			}
		}
	}
}
