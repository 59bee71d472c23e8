/*
 * Holds the state for one ring flood fill. It keeps the 2D pipe grid and the value that marks this
 * pass's pipes. Its visited marker sits 10000 below that value, so the two never collide.
 * RingFillOperation increments and caps the running Area counter.
 */
using System;
using SeltaVel.Core.Collections.Arrays;
using SeltaVel.Core.Recursion;

namespace SeltaVel.Blocks.RingShields
{
	public class RingFill : StackWithStackable<RingFillOperation>
	{
		public RingFill(ShieldPipeStorage pipeStorage, int fillIteration) : base(5000)
		{
			this.PipeStorage = pipeStorage;
			this.FillIteration = fillIteration;
		}


		public ShieldPipeStorage PipeStorage { get; }

		public int FillIteration { get; }

		public int VisitedIteration
		{
			get
			{
				return this.FillIteration - 10000;
			}
		}

		public void PrepInitial(int one, int two)
		{
			if (this.PipeStorage.Read(one, two) == this.FillIteration)
			{
				throw new Exception("Cannot start fill on a pipe");
			}
			this.PipeStorage.Write(one, two, this.VisitedIteration);
		}

		public int Area;
	}
}
