// Replacement for the framework's RandomInput (a breadboard component), written from its callers.
using System;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;

namespace SeltaVel.Common.Circuits.ComponentTypes.Inputs
{
	/// <summary>
	/// Sets a random value between a minimum and a maximum on its outputs each run.
	/// </summary>
	public class RandomInput : Input
	{
		private readonly Random _random = new Random();

		public Var<float> Min { get; } = new Var<float>(0f);

		public Var<float> Max { get; } = new Var<float>(1f);


		public RandomInput()
		{
			CreateOutput();
		}

		public override Guid ComponentTypeId
		{
			get
			{
				return new Guid("3f0d8a52-6c1e-4b7a-9d0e-1a5c2b7e9f0c");
			}
		}

		public override bool Run()
		{
			AssignToOutputs(Min.Us + (float)_random.NextDouble() * (Max.Us - Min.Us));
			return true;
		}
	}
}
