// Replacement for the framework's ConstructModuleAttribute, written from its callers.
using System;

namespace SeltaVel.Modding
{
	/// <summary>
	/// Names the full and the restricted interface a construct module class is reached through, and
	/// whether its restricted face is offered to mods.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public class ConstructModuleAttribute : Attribute
	{
		public ConstructModuleAttribute(Type fullInterface, Type restrictedInterface, bool exposedToMods = true)
		{
			FullInterface = fullInterface;
			RestrictedInterface = restrictedInterface;
			ExposedToMods = exposedToMods;
		}

		public Type FullInterface { get; private set; }

		public Type RestrictedInterface { get; private set; }

		public bool ExposedToMods { get; private set; }
	}
}
