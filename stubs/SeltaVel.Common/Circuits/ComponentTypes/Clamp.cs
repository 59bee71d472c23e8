// Replacement for the framework's Clamp (a breadboard component), written from its callers.
using System;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;

namespace SeltaVel.Common.Circuits.ComponentTypes
{
	/// <summary>
	/// Sets on its outputs the value on its input, kept between a minimum and a maximum.
	/// </summary>
	public class Clamp : Component
	{
		public Var<float> Min { get; } = new Var<float>(-1f);

		public Var<float> Max { get; } = new Var<float>(1f);


		public Clamp()
		{
			CreateInput();
			CreateOutput();
		}

		public override Guid ComponentTypeId
		{
			get
			{
				return new Guid("3f0d8a52-6c1e-4b7a-9d0e-1a5c2b7e9f03");
			}
		}

		public override bool Run()
		{
			if (!AllInputsReadyOrNotLatched)
			{
				return false;
			}
			float value = GetInputFloat(0);
			AssignToOutputs(Math.Min(Math.Max(value, Min.Us), Max.Us));
			return true;
		}
	}
}
