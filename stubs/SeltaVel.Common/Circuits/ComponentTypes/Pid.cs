// Replacement for the framework's Pid (a breadboard component), written from its callers.
using System;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;

namespace SeltaVel.Common.Circuits.ComponentTypes
{
	/// <summary>
	/// A PID controller: from the process value on input 0 and the set point on input 1 it sets the correction on its outputs.
	/// </summary>
	public class Pid : Component
	{
		private float _integral;
		private float _lastError;
		private bool _hasLastError;

		public Var<float> Proportional { get; } = new Var<float>(1f);

		public Var<float> Integral { get; } = new Var<float>(0f);

		public Var<float> Derivative { get; } = new Var<float>(0f);


		public Pid()
		{
			CreateInput();
			CreateInput();
			CreateOutput();
		}

		public override Guid ComponentTypeId
		{
			get
			{
				return new Guid("3f0d8a52-6c1e-4b7a-9d0e-1a5c2b7e9f08");
			}
		}

		public override bool Run()
		{
			if (!AllInputsReadyOrNotLatched)
			{
				return false;
			}
			float error = GetInputFloat(1) - GetInputFloat(0);
			_integral += error;
			float derivative = _hasLastError ? error - _lastError : 0f;
			_lastError = error;
			_hasLastError = true;
			AssignToOutputs(Proportional.Us * error + Integral.Us * _integral + Derivative.Us * derivative);
			return true;
		}
	}
}
