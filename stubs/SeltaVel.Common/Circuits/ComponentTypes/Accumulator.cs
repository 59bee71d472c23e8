// Replacement for the framework's Accumulator (a breadboard component), written from its callers.
using System;

namespace SeltaVel.Common.Circuits.ComponentTypes
{
	/// <summary>
	/// Adds the value on its input to a running total each run and sets the total on its outputs.
	/// </summary>
	public class Accumulator : Component
	{
		public float Total { get; private set; }


		public Accumulator()
		{
			CreateInput();
			CreateOutput();
		}

		public override Guid ComponentTypeId
		{
			get
			{
				return new Guid("3f0d8a52-6c1e-4b7a-9d0e-1a5c2b7e9f05");
			}
		}

		public override bool Run()
		{
			if (!AllInputsReadyOrNotLatched)
			{
				return false;
			}
			Total += GetInputFloat(0);
			AssignToOutputs(Total);
			return true;
		}
	}
}
