// Replacement for the framework's Input (a breadboard component that brings a value into the circuit), written from its callers.

namespace SeltaVel.Common.Circuits.ComponentTypes.Inputs
{
	/// <summary>
	/// A breadboard component that reads a value from outside the circuit and sets it on its outputs.
	/// </summary>
	public abstract class Input : Component
	{
	}
}
