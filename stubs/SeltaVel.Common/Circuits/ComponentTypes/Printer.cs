// Replacement for the framework's Printer (a breadboard component), written from its callers.
using System;

namespace SeltaVel.Common.Circuits.ComponentTypes
{
	/// <summary>
	/// Keeps the value on its input as text to show, and passes it on to its outputs.
	/// </summary>
	public class Printer : Component
	{
		public string Text { get; private set; } = string.Empty;

		public override string GetString()
		{
			return Text;
		}


		public Printer()
		{
			CreateInput();
			CreateOutput();
		}

		public override Guid ComponentTypeId
		{
			get
			{
				return new Guid("3f0d8a52-6c1e-4b7a-9d0e-1a5c2b7e9f0a");
			}
		}

		public override bool Run()
		{
			if (!AllInputsReadyOrNotLatched)
			{
				return false;
			}
			float value = GetInputFloat(0);
			Text = value.ToString("0.###");
			AssignToOutputs(value);
			return true;
		}
	}
}
