// Replacement for the framework's ModdingEvents, written from its callers.
using System;
using SeltaVel.Core.Collections;

namespace SeltaVel.Modding
{
	/// <summary>
	/// Events of the mod loader. AddYourModules asks every part of the game to add its containers
	/// to those of a mod folder being loaded.
	/// </summary>
	public static class ModdingEvents
	{
		public static event Action<IDictionaryOfTypedTypes<IComponentContainer>, string> AddYourModules;

		public static void RaiseAddYourModules(IDictionaryOfTypedTypes<IComponentContainer> containers, string directoryWithTrailingSlash)
		{
			Action<IDictionaryOfTypedTypes<IComponentContainer>, string> handler = AddYourModules;
			if (handler != null)
			{
				handler(containers, directoryWithTrailingSlash);
			}
		}
	}
}
