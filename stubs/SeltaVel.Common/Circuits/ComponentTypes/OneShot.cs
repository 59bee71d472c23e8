// Replacement for the framework's OneShot (a breadboard component), written from its callers.
using System;

namespace SeltaVel.Common.Circuits.ComponentTypes
{
	/// <summary>
	/// Sets 1 on its outputs on the run its input turns positive, and 0 otherwise.
	/// </summary>
	public class OneShot : Component
	{
		private bool _wasOn;


		public OneShot()
		{
			CreateInput();
			CreateOutput();
		}

		public override Guid ComponentTypeId
		{
			get
			{
				return new Guid("3f0d8a52-6c1e-4b7a-9d0e-1a5c2b7e9f07");
			}
		}

		public override bool Run()
		{
			if (!AllInputsReadyOrNotLatched)
			{
				return false;
			}
			bool on = GetInputFloat(0) > 0f;
			AssignToOutputs(on && !_wasOn ? 1f : 0f);
			_wasOn = on;
			return true;
		}
	}
}
