// Replacement for the framework's Differencer (a breadboard component), written from its callers.
using System;

namespace SeltaVel.Common.Circuits.ComponentTypes
{
	/// <summary>
	/// Sets on its outputs how much the value on its input has changed since the last run.
	/// </summary>
	public class Differencer : Component
	{
		private float _last;
		private bool _hasLast;


		public Differencer()
		{
			CreateInput();
			CreateOutput();
		}

		public override Guid ComponentTypeId
		{
			get
			{
				return new Guid("3f0d8a52-6c1e-4b7a-9d0e-1a5c2b7e9f04");
			}
		}

		public override bool Run()
		{
			if (!AllInputsReadyOrNotLatched)
			{
				return false;
			}
			float value = GetInputFloat(0);
			AssignToOutputs(_hasLast ? value - _last : 0f);
			_last = value;
			_hasLast = true;
			return true;
		}
	}
}
