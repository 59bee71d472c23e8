// Replacement for the framework's list of a breadboard component's inputs, written from the callers of Component.BInputs.
using System.Collections.Generic;

namespace SeltaVel.Common.Circuits.ComponentTypes.Bases
{
	/// <summary>
	/// The inputs of a breadboard component, in order.
	/// </summary>
	public class BInputList : List<BInput>
	{
		/// <summary>
		/// The inputs themselves, as a setting's value is read.
		/// </summary>
		public List<BInput> Us
		{
			get
			{
				return this;
			}
		}
	}
}
