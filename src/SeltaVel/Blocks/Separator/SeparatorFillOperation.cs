/*
 * Performs one step of a six-direction 3D flood fill run from SeparatorFill's stack. It counts the
 * step in Area and throws past 10001. For each neighbour holding neither marker, it marks the cell
 * visited. When a live block or a subconstruct sits there, it records that and queues the cell.
 * Empty cells are marked but never queued, so the fill spreads only through occupied positions.
 */
using System;
using SeltaVel.Core.Collections.Arrays;
using SeltaVel.Core.Help;
using SeltaVel.Core.Recursion;
using SeltaVel.Core.Types;

namespace SeltaVel.Blocks.Separator
{
	public struct SeparatorFillOperation : IStackable<SeparatorFillOperation>
	{
		public SeparatorFillOperation(Vector3i point)
		{
			_point = point;
		}

		public void Call(IStack<SeparatorFillOperation> stack)
		{
			SeparatorFill separatorFill = (SeparatorFill)stack;
			int fillIteration = separatorFill.FillIteration;
			int visitedIteration = separatorFill.VisitedIteration;
			if (separatorFill.Area >= 10001)
			{
				throw new ArithmeticException("Area maxed out- probably not valid");
			}
			separatorFill.Area++;
			for (int i = 0; i < 6; i++)
			{
				Vector3i point = _point + Aux.SixDirections[i];
				int cellValue = separatorFill.SeparatorStorage.Read(point);
				if (cellValue != fillIteration && cellValue != visitedIteration)
				{
					separatorFill.SeparatorStorage.Write(point, visitedIteration);
					Block block = separatorFill.BlockArray.Read(point);
					// A cell holding both a live block and a subconstruct is recorded in both
					// sets.
					if (block != null && block.IsAlive)
					{
						separatorFill.BlocksTouched.Add(block);
						separatorFill.AddToStack(new SeparatorFillOperation(point));
					}
					SubConstruct subConstructableViaLocalPosition = separatorFill.Basics.GetSubConstructableViaLocalPosition(point);
					if (subConstructableViaLocalPosition != null)
					{
						separatorFill.SubConstructsTouched.Add(subConstructableViaLocalPosition);
						separatorFill.AddToStack(new SeparatorFillOperation(point));
					}
				}
			}
		}

		private readonly Vector3i _point;

		public static int MaxArea = 10001;
	}
}
