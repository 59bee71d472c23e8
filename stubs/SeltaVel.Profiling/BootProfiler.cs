// Replacement for the framework's BootProfiler, written from its callers.
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;

namespace SeltaVel.Profiling
{
	/// <summary>
	/// Times the steps of start-up and loading. Add starts a step inside the current one, Next ends
	/// the current step and starts the next at the same depth, StopLast ends the current step, and
	/// ListAll lists every step with its time, indented by depth.
	/// </summary>
	public static class BootProfiler
	{
		private class Step
		{
			public string Name;
			public int Depth;
			public long Started;
			public long Stopped = -1;
		}

		private static readonly object _lock = new object();
		private static readonly Stopwatch _clock = Stopwatch.StartNew();
		private static readonly List<Step> _steps = new List<Step>();
		private static readonly Stack<Step> _open = new Stack<Step>();

		public static void Add(string name, bool fromAnyThread = false)
		{
			lock (_lock)
			{
				Step step = new Step { Name = name, Depth = _open.Count, Started = _clock.ElapsedTicks };
				_steps.Add(step);
				_open.Push(step);
			}
		}

		public static void Next(string name, bool fromAnyThread = false)
		{
			lock (_lock)
			{
				StopLastLocked();
				Step step = new Step { Name = name, Depth = _open.Count, Started = _clock.ElapsedTicks };
				_steps.Add(step);
				_open.Push(step);
			}
		}

		public static void StopLast()
		{
			lock (_lock)
			{
				StopLastLocked();
			}
		}

		public static void Clear()
		{
			lock (_lock)
			{
				_steps.Clear();
				_open.Clear();
			}
		}

		public static string ListAll()
		{
			lock (_lock)
			{
				StringBuilder builder = new StringBuilder();
				long now = _clock.ElapsedTicks;
				foreach (Step step in _steps)
				{
					long stopped = step.Stopped >= 0 ? step.Stopped : now;
					double milliseconds = (stopped - step.Started) * 1000.0 / Stopwatch.Frequency;
					builder.Append(' ', step.Depth * 2);
					builder.Append(step.Name);
					builder.Append(": ");
					builder.Append(milliseconds.ToString("0.0", CultureInfo.InvariantCulture));
					builder.Append(" ms");
					if (step.Stopped < 0)
					{
						builder.Append(" (running)");
					}
					builder.AppendLine();
				}
				return builder.ToString();
			}
		}

		private static void StopLastLocked()
		{
			if (_open.Count > 0)
			{
				_open.Pop().Stopped = _clock.ElapsedTicks;
			}
		}
	}
}
