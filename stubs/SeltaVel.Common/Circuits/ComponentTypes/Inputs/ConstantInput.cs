// Replacement for the framework's ConstantInput (a breadboard component), written from its callers.
using System;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;

namespace SeltaVel.Common.Circuits.ComponentTypes.Inputs
{
	/// <summary>
	/// Sets a fixed value on its outputs.
	/// </summary>
	public class ConstantInput : Input
	{
		public Var<float> Value { get; } = new Var<float>(1f);


		public ConstantInput()
		{
			CreateOutput();
		}

		public override Guid ComponentTypeId
		{
			get
			{
				return new Guid("3f0d8a52-6c1e-4b7a-9d0e-1a5c2b7e9f0b");
			}
		}

		public override bool Run()
		{
			AssignToOutputs(Value.Us);
			return true;
		}
	}
}
