/*
 * Counts the distinct (x, y) cells recorded in the current iteration and reports whether that
 * count is still within the maximum given at construction. Each cell stores the iteration in which
 * it was last recorded, so IncrementIteration starts a fresh count without clearing the table.
 */
using SeltaVel.Core.Collections.Arrays;

namespace SeltaVel.Ftd.Game.Progression
{
	public class NeededCheck
	{
		public int HowManyRequired { get; private set; } = 0;

		public NeededCheck(int max)
		{
			this._max = max;
		}

		public void IncrementIteration()
		{
			this._iteration += 1UL;
			this.HowManyRequired = 0;
		}

		public bool Record(int x, int y)
		{
			if (this._iterationDictionary.Read(x, y) != this._iteration)
			{
				this._iterationDictionary.Write(x, y, this._iteration);
				this.HowManyRequired++;
			}
			// With max 2, recording a third distinct cell makes HowManyRequired 3 and returns
			// false. Recording the same cell again never raises the count.
			return this.HowManyRequired <= this._max;
		}

		private readonly int _max;

		private readonly TwoDDictionaryTwoD<ulong> _iterationDictionary = new TwoDDictionaryTwoD<ulong>();

		private ulong _iteration = 1UL;
	}
}
