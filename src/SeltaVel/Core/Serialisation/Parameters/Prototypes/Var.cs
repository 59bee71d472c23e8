using System;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// A variable whatever its value type: its value can be read and set as an object, it can say
	/// whether it still holds its default, and it can be put back to that default.
	/// </summary>
	public abstract class Var : IVar
	{
		/// <summary>
		/// The data object the variable belongs to, when one was given; it hears of every change.
		/// </summary>
		public PrototypeSystem Owner { get; set; }

		public abstract Type ValueType { get; }

		public abstract object UsObject { get; set; }

		public abstract bool RetainsDefaultValue();

		public abstract void Reset();

		/// <summary>
		/// Forgets everyone registered to hear of changes.
		/// </summary>
		public abstract void ClearChangeActions();

		/// <summary>
		/// Makes a variable whose value lives on another object read and write it there from now
		/// on; other variables ignore it.
		/// </summary>
		public virtual void LinkUp(object source)
		{
		}
	}
}
