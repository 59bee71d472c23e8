/*
 * Performs one step of a four-neighbour flood fill over the pipe grid, run from RingFill's stack.
 * Each step adds its own cell to Area. It then marks and queues every neighbour that is neither a
 * pipe of this pass nor already visited. A marked neighbour is never queued again. An enclosure
 * larger than 10001 cells throws instead of finishing.
 */
using System;
using SeltaVel.Core.Recursion;
using SeltaVel.Core.Types;

namespace SeltaVel.Blocks.RingShields
{
	public struct RingFillOperation : IStackable<RingFillOperation>
	{
		public RingFillOperation(int one, int two)
		{
			this._one = one;
			this._two = two;
		}

		public void Call(IStack<RingFillOperation> stack)
		{
			RingFill ringFill = (RingFill)stack;
			int fillIteration = ringFill.FillIteration;
			int visitedIteration = ringFill.VisitedIteration;
			// The hard-coded 10001 equals MaxArea, which the status error reports. RingShieldNode
			// matches the "Area maxed out" text of this exception to record a TooBig error.
			if (ringFill.Area >= 10001)
			{
				throw new ArithmeticException("Area maxed out- probably not valid");
			}
			ringFill.Area++;
			for (int i = 0; i < 4; i++)
			{
				int neighbourOne = this._one + RingFillOperation._dirs[i].x;
				int neighbourTwo = this._two + RingFillOperation._dirs[i].y;
				int cellValue = ringFill.PipeStorage.Read(neighbourOne, neighbourTwo);
				if (cellValue != fillIteration && cellValue != visitedIteration)
				{
					ringFill.PipeStorage.Write(neighbourOne, neighbourTwo, visitedIteration);
					ringFill.AddToStack(new RingFillOperation(neighbourOne, neighbourTwo));
				}
			}
		}

		private readonly int _one;

		private readonly int _two;

		private static Vector2i[] _dirs = new Vector2i[]
		{
			new Vector2i(-1, 0),
			new Vector2i(1, 0),
			new Vector2i(0, -1),
			new Vector2i(0, 1)
		};

		public static int MaxArea = 10001;
	}
}
