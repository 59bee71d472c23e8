// Replacement for the framework's Multiply (a breadboard component), written from its callers.
using System;

namespace SeltaVel.Common.Circuits.ComponentTypes
{
	/// <summary>
	/// Sets on its outputs the product of the values on its inputs.
	/// </summary>
	public class Multiply : Component
	{

		public Multiply()
		{
			CreateInput();
			CreateInput();
			CreateOutput();
		}

		public override Guid ComponentTypeId
		{
			get
			{
				return new Guid("3f0d8a52-6c1e-4b7a-9d0e-1a5c2b7e9f01");
			}
		}

		public override bool Run()
		{
			if (!AllInputsReadyOrNotLatched)
			{
				return false;
			}
			float product = 1f;
			for (int i = 0; i < BInputs.Count; i++)
			{
				float value;
				if (TryGetInputFloat(i, out value))
				{
					product *= value;
				}
			}
			AssignToOutputs(product);
			return true;
		}
	}
}
