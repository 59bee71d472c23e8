// Replacement for the framework's Adder (a breadboard component), written from its callers.
using System;

namespace SeltaVel.Common.Circuits.ComponentTypes
{
	/// <summary>
	/// Sets on its outputs the sum of the values on its inputs.
	/// </summary>
	public class Adder : Component
	{

		public Adder()
		{
			CreateInput();
			CreateInput();
			CreateOutput();
		}

		public override Guid ComponentTypeId
		{
			get
			{
				return new Guid("3f0d8a52-6c1e-4b7a-9d0e-1a5c2b7e9f02");
			}
		}

		public override bool Run()
		{
			if (!AllInputsReadyOrNotLatched)
			{
				return false;
			}
			float sum = 0f;
			for (int i = 0; i < BInputs.Count; i++)
			{
				float value;
				if (TryGetInputFloat(i, out value))
				{
					sum += value;
				}
			}
			AssignToOutputs(sum);
			return true;
		}
	}
}
