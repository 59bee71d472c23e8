/*
 * One step of a four-neighbour flood fill. Subclasses choose which grids are marked and which
 * height counts as passable.
 */
using SeltaVel.Core.Recursion;
using SeltaVel.Core.Types;
using UnityEngine;
namespace SeltaVel.Ftd.Maps.EngagementOpportunityCalculations
{
	public abstract class MapFillOperation : IStackable<MapFillOperation>
	{
		
		protected MapFillOperation(int one, int two)
		{
			this._one = one;
			this._two = two;
		}

		protected readonly int _one;

		protected readonly int _two;

		protected abstract bool IsAccessible(MapFill castedStack, int onePlus, int twoPlus);

		protected abstract bool UpdateVisited(MapFill castedStack, int onePlus, int twoPlus);

		protected abstract void MarkAsOkay(MapFill castedStack);

		protected abstract MapFillOperation CreateNew(int onePlus, int twoPlus);

		/// <summary>
		/// Marks this cell as reached. Then, for each of the four neighbours inside the section, it
		/// claims the neighbour as visited and, if that neighbour is passable, pushes a new step.
		/// The visited flag is set before the passability test, so a blocked cell is claimed once
		/// and never tested again by that fill. The stack passed in must be a MapFill, or the cast
		/// throws.
		/// </summary>
		public void Call(IStack<MapFillOperation> stack)
		{
			MapFill castedStack = (MapFill)stack;
			this.MarkAsOkay(castedStack);
			for (int i = 0; i < 4; i++)
			{
				int neighbourOne = this._one + MapFillOperation._dirs[i].x;
				int neighbourTwo = this._two + MapFillOperation._dirs[i].y;
				if (castedStack.CheckBounds(neighbourOne, neighbourTwo))
				{
					if (this.UpdateVisited(castedStack, neighbourOne, neighbourTwo))
					{
						if (this.IsAccessible(castedStack, neighbourOne, neighbourTwo))
						{
							castedStack.AddToStack(this.CreateNew(neighbourOne, neighbourTwo));
						}
					}
				}
			}
		}

		protected static Vector2i[] _dirs = new Vector2i[]
		{
			new Vector2i(-1, 0),
			new Vector2i(1, 0),
			new Vector2i(0, -1),
			new Vector2i(0, 1)
		};
	}
}
