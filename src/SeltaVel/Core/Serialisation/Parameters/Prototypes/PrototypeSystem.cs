using System;
using System.Collections.Generic;
using System.Reflection;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// A set of named variables (the Var properties and fields of a subclass) that belong together,
	/// such as the settings of one block. The set is found by reflection, in declaration order.
	/// </summary>
	public class PrototypeSystem
	{
		public uint UniqueId { get; }

		public PrototypeSystem(uint uniqueId)
		{
			UniqueId = uniqueId;
		}

		/// <summary>
		/// Every variable of this set, with the name of the member that holds it.
		/// </summary>
		public List<KeyValuePair<string, IVar>> GetVariables()
		{
			List<KeyValuePair<string, IVar>> result = new List<KeyValuePair<string, IVar>>();
			foreach (MemberInfo member in GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance))
			{
				object value = null;
				PropertyInfo property = member as PropertyInfo;
				FieldInfo field = member as FieldInfo;
				if (property != null && typeof(IVar).IsAssignableFrom(property.PropertyType) && property.GetIndexParameters().Length == 0)
				{
					value = property.GetValue(this);
				}
				else if (field != null && typeof(IVar).IsAssignableFrom(field.FieldType))
				{
					value = field.GetValue(this);
				}
				if (value != null)
				{
					result.Add(new KeyValuePair<string, IVar>(member.Name, (IVar)value));
				}
			}
			return result;
		}

		/// <summary>
		/// The current values, by member name.
		/// </summary>
		public Dictionary<string, object> GetValues()
		{
			Dictionary<string, object> values = new Dictionary<string, object>();
			foreach (KeyValuePair<string, IVar> pair in GetVariables())
			{
				values[pair.Key] = pair.Value.UsObject;
			}
			return values;
		}

		/// <summary>
		/// Sets every variable named in the values whose type matches.
		/// </summary>
		public void SetValues(Dictionary<string, object> values)
		{
			foreach (KeyValuePair<string, IVar> pair in GetVariables())
			{
				object value;
				if (values.TryGetValue(pair.Key, out value) && value != null && pair.Value.ValueType.IsInstanceOfType(value))
				{
					pair.Value.UsObject = value;
				}
			}
		}

		/// <summary>
		/// Takes the values of the variables of the same names from another set.
		/// </summary>
		public void CopyFrom(PrototypeSystem other)
		{
			SetValues(other.GetValues());
		}

		public void ResetToDefault()
		{
			foreach (KeyValuePair<string, IVar> pair in GetVariables())
			{
				pair.Value.Reset();
			}
		}
	}
}
