using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using SeltaVel.Core.JsonPlus.Converters;
using SeltaVel.Core.Serialisation.AsDouble;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// A set of named variables (the Var properties and fields of a subclass) that belong together,
	/// such as the settings of one block. The set is found by reflection, in declaration order.
	/// </summary>
	public class PrototypeSystem
	{
		public uint UniqueId { get; set; }

		/// <summary>
		/// Called whenever SomethingChanged is.
		/// </summary>
		public event Action<ChangeResponseType> OnSomethingChanged;

		public PrototypeSystem(uint uniqueId)
		{
			UniqueId = uniqueId;
		}

		/// <summary>
		/// Says that something in the set has changed, and what should follow from it.
		/// </summary>
		public virtual void SomethingChanged(ChangeResponseType type)
		{
			if (OnSomethingChanged != null)
			{
				OnSomethingChanged(type);
			}
			_changeAction?.Invoke();
		}

		private Action _changeAction;

		/// <summary>
		/// Sets the one action called whenever SomethingChanged is (replacing any earlier one);
		/// callNow calls it at once as well. The variables of the set that belong to no set yet are
		/// made this set's, so that a change of any of them calls it.
		/// </summary>
		public void SetChangeAction(Action action, bool callNow = false)
		{
			_changeAction = action;
			foreach (KeyValuePair<string, IVar> pair in GetVariables())
			{
				Var variable = pair.Value as Var;
				if (variable != null && variable.Owner == null)
				{
					variable.Owner = this;
				}
			}
			if (callNow && action != null)
			{
				action();
			}
		}

		/// <summary>
		/// Links every variable of the set whose value lives on another object (see Var's
		/// backing source) to that object, the source.
		/// </summary>
		public void LinkUp(object source)
		{
			foreach (KeyValuePair<string, IVar> pair in GetVariables())
			{
				Var variable = pair.Value as Var;
				if (variable != null)
				{
					variable.LinkUp(source);
				}
			}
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
				if (member.IsDefined(typeof(IgnoreVariableAttribute), true))
				{
					continue;
				}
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

		/// <summary>
		/// The further sets of variables held by members marked as sub-packs, with their names.
		/// </summary>
		public List<KeyValuePair<string, PrototypeSystem>> GetSubPacks()
		{
			List<KeyValuePair<string, PrototypeSystem>> result = new List<KeyValuePair<string, PrototypeSystem>>();
			foreach (PropertyInfo property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (property.IsDefined(typeof(SubPackAttribute), true) && typeof(PrototypeSystem).IsAssignableFrom(property.PropertyType) && property.GetIndexParameters().Length == 0)
				{
					PrototypeSystem sub = (PrototypeSystem)property.GetValue(this);
					if (sub != null)
					{
						result.Add(new KeyValuePair<string, PrototypeSystem>(property.Name, sub));
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Saves everything (SaveCriteria.Both).
		/// </summary>
		public void Save(SuperSaverBytesWithId s)
		{
			Save(s, SaveCriteria.Both);
		}

		/// <summary>
		/// Writes every variable, and every sub-pack, as an entry keyed by its member name.
		/// </summary>
		public virtual void Save(SuperSaverBytesWithId s, SaveCriteria criteria)
		{
			foreach (KeyValuePair<string, IVar> pair in GetVariables())
			{
				s.Write(KeyOf(pair.Key), Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(pair.Value.UsObject, JsonConverters.Converters)));
			}
			foreach (KeyValuePair<string, PrototypeSystem> pair in GetSubPacks())
			{
				s.Write(KeyOf(pair.Key), Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(pair.Value.ToJsonValues())));
			}
		}

		/// <summary>
		/// Loads everything (SaveCriteria.Both), saved in the given version.
		/// </summary>
		public bool Load(SuperSaverBytesWithId s, Version version)
		{
			return Load(s, SaveCriteria.Both, version);
		}

		/// <summary>
		/// Reads back what Save wrote. Entries that are missing or cannot be read leave their
		/// variables as they are; the result says whether every entry present was read.
		/// </summary>
		public virtual bool Load(SuperSaverBytesWithId s, SaveCriteria criteria, Version version = null)
		{
			bool allRead = true;
			foreach (KeyValuePair<string, IVar> pair in GetVariables())
			{
				byte[] bytes;
				if (!s.TryRead(KeyOf(pair.Key), out bytes))
				{
					continue;
				}
				try
				{
					pair.Value.UsObject = JsonConvert.DeserializeObject(Encoding.UTF8.GetString(bytes), pair.Value.ValueType, JsonConverters.Converters);
				}
				catch (Exception)
				{
					allRead = false;
				}
			}
			foreach (KeyValuePair<string, PrototypeSystem> pair in GetSubPacks())
			{
				byte[] bytes;
				if (!s.TryRead(KeyOf(pair.Key), out bytes))
				{
					continue;
				}
				try
				{
					pair.Value.FromJsonValues(JsonConvert.DeserializeObject<Dictionary<string, string>>(Encoding.UTF8.GetString(bytes)));
				}
				catch (Exception)
				{
					allRead = false;
				}
			}
			return allRead;
		}

		/// <summary>
		/// The values, each written as json, by member name.
		/// </summary>
		public Dictionary<string, string> ToJsonValues()
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			foreach (KeyValuePair<string, IVar> pair in GetVariables())
			{
				values[pair.Key] = JsonConvert.SerializeObject(pair.Value.UsObject, JsonConverters.Converters);
			}
			return values;
		}

		public void FromJsonValues(Dictionary<string, string> values)
		{
			foreach (KeyValuePair<string, IVar> pair in GetVariables())
			{
				string json;
				if (values.TryGetValue(pair.Key, out json))
				{
					pair.Value.UsObject = JsonConvert.DeserializeObject(json, pair.Value.ValueType, JsonConverters.Converters);
				}
			}
		}

		/// <summary>
		/// The entry key of a member: a hash of its name that stays the same from run to run.
		/// </summary>
		protected static uint KeyOf(string memberName)
		{
			uint hash = 2166136261u;
			foreach (char c in memberName)
			{
				hash ^= c;
				hash *= 16777619u;
			}
			return hash;
		}

		/// <summary>
		/// Lets go of everything registered to hear of changes here, before the set is thrown away.
		/// </summary>
		public virtual void CleanUp()
		{
			OnSomethingChanged = null;
			_changeAction = null;
			foreach (KeyValuePair<string, IVar> pair in GetVariables())
			{
				Var variable = pair.Value as Var;
				if (variable != null)
				{
					variable.ClearChangeActions();
				}
			}
			foreach (KeyValuePair<string, PrototypeSystem> pair in GetSubPacks())
			{
				pair.Value.CleanUp();
			}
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
