// Replacement for the framework's Evaluator (a breadboard component), written from its callers.
using System;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Common.ChalkBoards;

namespace SeltaVel.Common.Circuits.ComponentTypes
{
	/// <summary>
	/// Works out an equation of its inputs, named a to e, and sets the result on its outputs.
	/// </summary>
	public class Evaluator : Component
	{
		public Var<string> Equation { get; } = new Var<string>("a");


		public Evaluator()
		{
			CreateInput();
			CreateOutput();
		}

		public override Guid ComponentTypeId
		{
			get
			{
				return new Guid("3f0d8a52-6c1e-4b7a-9d0e-1a5c2b7e9f09");
			}
		}

		public override bool Run()
		{
			if (!AllInputsReadyOrNotLatched)
			{
				return false;
			}
			double result = EquationParser.Evaluate(Equation.Us, name =>
			{
				if (name == null || name.Length != 1)
				{
					return null;
				}
				float value;
				if (TryGetInputFloat(name[0] - 'a', out value))
				{
					return value;
				}
				return null;
			});
			AssignToOutputs((float)result);
			return true;
		}
	}
}
