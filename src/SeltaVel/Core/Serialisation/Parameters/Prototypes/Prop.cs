using System.Reflection;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// A public property or field of an object that holds one of its packages of variables (a
	/// PrototypeSystem), such as a block's data or its responding module.
	/// </summary>
	public class Prop
	{
		private readonly PropertyInfo _property;

		private readonly FieldInfo _field;

		public Prop(PropertyInfo property)
		{
			_property = property;
		}

		public Prop(FieldInfo field)
		{
			_field = field;
		}

		public string Name => _property != null ? _property.Name : _field.Name;

		/// <summary>
		/// The package that this member holds on the given object, or null when it holds none.
		/// </summary>
		public PrototypeSystem GetSystem(object owner)
		{
			object value = _property != null ? _property.GetValue(owner) : _field.GetValue(owner);
			return value as PrototypeSystem;
		}

		public override string ToString()
		{
			return (_property != null ? _property.DeclaringType : _field.DeclaringType).Name + "." + Name;
		}
	}
}
