/*
 * Finds the prototype systems an object exposes and registers or unregisters each one with a
 * syncer, numbering them with a tag that the caller passes by ref. Both methods walk the same
 * SystemsOf list and add one to the tag per system, so starting at 5 with three systems leaves the
 * tag at 8. A null owner or syncer returns with the tag unchanged.
 */
using System.Collections.Generic;
using System.Reflection;
using SeltaVel.Core.Types;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	public static class Help
	{
		/// <summary>Registers each prototype system the owner holds (public properties and fields) under the next tag.</summary>
		public static void RegisterAllWithAChangeSync(object owner, IAutoSyncProto syncer, Vector3i localPosition, ref uint tag)
		{
			if (owner == null || syncer == null)
			{
				return;
			}
			foreach (PrototypeSystem system in SystemsOf(owner))
			{
				syncer.Register(system, localPosition, tag);
				tag++;
			}
		}

		/// <summary>Unregisters each prototype system the owner holds, counting the tags as the registration did.</summary>
		public static void UnregisterAllWithAChangeSync(object owner, IAutoSyncProto syncer, ref uint tag)
		{
			if (owner == null || syncer == null)
			{
				return;
			}
			foreach (PrototypeSystem system in SystemsOf(owner))
			{
				syncer.Unregister(system);
				tag++;
			}
		}

		static List<PrototypeSystem> SystemsOf(object owner)
		{
			List<PrototypeSystem> systems = new List<PrototypeSystem>();
			foreach (PropertyInfo property in owner.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (typeof(PrototypeSystem).IsAssignableFrom(property.PropertyType) && property.GetIndexParameters().Length == 0 && property.CanRead)
				{
					PrototypeSystem system = property.GetValue(owner) as PrototypeSystem;
					// A system reached through two members is kept only once, so it takes only one
					// tag.
					if (system != null && !systems.Contains(system))
					{
						systems.Add(system);
					}
				}
			}
			// Fields are gathered after properties, so their systems take later tags.
			foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (typeof(PrototypeSystem).IsAssignableFrom(field.FieldType))
				{
					PrototypeSystem system = field.GetValue(owner) as PrototypeSystem;
					if (system != null && !systems.Contains(system))
					{
						systems.Add(system);
					}
				}
			}
			return systems;
		}
	}
}
