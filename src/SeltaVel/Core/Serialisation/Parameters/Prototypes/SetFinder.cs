using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	/// <summary>
	/// Finds, once per type, the public members of an object that hold its packages of variables
	/// (PrototypeSystem properties and fields), so that they can be saved, loaded, copied and
	/// cleaned up together.
	/// </summary>
	public static class SetFinder
	{
		private static readonly Dictionary<Type, ProtoSystemStub> _found = new Dictionary<Type, ProtoSystemStub>();

		private static readonly object _lock = new object();

		public static ProtoSystemStub GetAllPackages(object owner)
		{
			if (owner == null)
			{
				return null;
			}
			Type type = owner.GetType();
			lock (_lock)
			{
				ProtoSystemStub stub;
				if (!_found.TryGetValue(type, out stub))
				{
					stub = Find(type);
					_found[type] = stub;
				}
				return stub;
			}
		}

		private static ProtoSystemStub Find(Type type)
		{
			ProtoSystemStub stub = new ProtoSystemStub();
			foreach (MemberInfo member in type.GetMembers(BindingFlags.Public | BindingFlags.Instance).OrderBy(m => m.MetadataToken))
			{
				PropertyInfo property = member as PropertyInfo;
				FieldInfo field = member as FieldInfo;
				if (property != null && property.CanRead && property.GetIndexParameters().Length == 0 && typeof(PrototypeSystem).IsAssignableFrom(property.PropertyType))
				{
					stub.OurModuleProperties.Add(new Prop(property));
				}
				else if (field != null && typeof(PrototypeSystem).IsAssignableFrom(field.FieldType))
				{
					stub.OurModuleProperties.Add(new Prop(field));
				}
			}
			return stub;
		}
	}
}
