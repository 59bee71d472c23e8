// Replacement for the framework's InputWrapper (the input read by the game, with simulated key hits added), written from its callers.
using System.Collections.Generic;

namespace SeltaVel.Core.Interp
{
	/// <summary>Keeps the simulated key hits given to it, in order, until they are read.</summary>
	public static class InputWrapper
	{
		static readonly Queue<KeyInjectorProvideAHitOnThisKey> Injectors = new Queue<KeyInjectorProvideAHitOnThisKey>();

		/// <summary>The simulated hits not yet read.</summary>
		public static IEnumerable<KeyInjectorProvideAHitOnThisKey> Pending => Injectors;

		public static void AddInjector(KeyInjectorProvideAHitOnThisKey injector)
		{
			Injectors.Enqueue(injector);
		}
	}
}
