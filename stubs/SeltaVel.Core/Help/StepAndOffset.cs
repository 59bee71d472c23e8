// Replacement for the framework's StepAndOffset (samples every step-th index, from an offset that moves on each time), written from its callers.
using System;
using System.Threading;

namespace SeltaVel.Core.Help
{
	/// <summary>
	/// Hands out the indices offset, offset + Step, offset + 2 * Step ... below the count. The offset moves on from one
	/// Generate to the next, so that successive samplings together visit every index; totals of a sampling times Step
	/// estimate the totals of all the indices.
	/// </summary>
	public class StepAndOffset
	{
		static int _generation;

		readonly int _count;
		int _next;

		StepAndOffset(int count, int step, int offset)
		{
			_count = count;
			Step = step;
			_next = offset;
		}

		/// <summary>The stride between the indices handed out.</summary>
		public int Step { get; }

		/// <summary>A sampling of the indices below count; the stride is never more than the count, so something is sampled.</summary>
		public static StepAndOffset Generate(int count, int step)
		{
			int stride = Math.Max(1, Math.Min(step, count));
			int offset = (Interlocked.Increment(ref _generation) & int.MaxValue) % stride;
			return new StepAndOffset(count, stride, offset);
		}

		/// <summary>The next index; false when they are all handed out.</summary>
		public bool While(out int index)
		{
			index = _next;
			if (_next >= _count)
			{
				return false;
			}
			_next += Step;
			return true;
		}
	}
}
