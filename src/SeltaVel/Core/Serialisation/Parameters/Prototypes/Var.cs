using System;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// A variable whatever its value type: its value can be read and set as an object, it can say
	/// whether it still holds its default, and it can be put back to that default.
	/// </summary>
	public abstract class Var : IVar
	{
		public abstract Type ValueType { get; }

		public abstract object UsObject { get; set; }

		public abstract bool RetainsDefaultValue();

		public abstract void Reset();

		/// <summary>
		/// Forgets everyone registered to hear of changes.
		/// </summary>
		public abstract void ClearChangeActions();
	}
}
