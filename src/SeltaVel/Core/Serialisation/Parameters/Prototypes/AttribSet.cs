/*
 * Uses reflection to gather the properties of a type that hold variables, as IAttrib entries; each
 * entry later reads its variable from a given owner.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	public class AttribSet
	{
		private class PropertyAttrib : IAttrib
		{
			public PropertyAttrib(PropertyInfo property)
			{
				Property = property;
			}

			public PropertyInfo Property { get; }

			public Var<T> GetVar<T>(object owner)
			{
				// The as cast yields null when the property's variable is of another type, for
				// example when GetVar<int> is asked for a Var<float>.
				return Property.GetValue(owner) as Var<T>;
			}
		}

		public List<IAttrib> Attributes { get; } = new List<IAttrib>();

		/// <summary>Gathers the public instance properties of the type whose values are variables (IVar).</summary>
		public AttribSet(Type type)
		{
			foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (typeof(IVar).IsAssignableFrom(property.PropertyType) && property.GetIndexParameters().Length == 0)
				{
					Attributes.Add(new PropertyAttrib(property));
				}
			}
		}
	}
}
