using System.Reflection;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	public interface IAttrib
	{
		/// <summary>The property that holds the variable.</summary>
		PropertyInfo Property { get; }

		/// <summary>The variable the property holds on the given object, or null when it is not a Var of that value type.</summary>
		Var<T> GetVar<T>(object owner);
	}
}
