using System;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// A variable whatever its value type: its value can be read and set as an object, and put back
	/// to where it started.
	/// </summary>
	public interface IVar
	{
		Type ValueType { get; }

		object UsObject { get; set; }

		void Reset();
	}
}
