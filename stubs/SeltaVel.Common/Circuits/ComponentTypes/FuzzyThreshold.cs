// Replacement for the framework's FuzzyThreshold (a breadboard component), written from its callers.
using System;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;

namespace SeltaVel.Common.Circuits.ComponentTypes
{
	/// <summary>
	/// Sets 0 on its outputs below the low threshold, 1 above the high one, and a straight blend between.
	/// </summary>
	public class FuzzyThreshold : Component
	{
		public Var<float> Low { get; } = new Var<float>(0f);

		public Var<float> High { get; } = new Var<float>(1f);


		public FuzzyThreshold()
		{
			CreateInput();
			CreateOutput();
		}

		public override Guid ComponentTypeId
		{
			get
			{
				return new Guid("3f0d8a52-6c1e-4b7a-9d0e-1a5c2b7e9f06");
			}
		}

		public override bool Run()
		{
			if (!AllInputsReadyOrNotLatched)
			{
				return false;
			}
			float value = GetInputFloat(0);
			float result;
			if (value <= Low.Us)
			{
				result = 0f;
			}
			else if (value >= High.Us)
			{
				result = 1f;
			}
			else
			{
				result = (value - Low.Us) / (High.Us - Low.Us);
			}
			AssignToOutputs(result);
			return true;
		}
	}
}
