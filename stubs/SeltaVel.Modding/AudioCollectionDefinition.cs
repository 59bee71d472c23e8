// Replacement for the framework's audio collection definition, written from its callers.
using System.Collections.Generic;
using SeltaVel.Core.Id;

namespace SeltaVel.Modding
{
	/// <summary>
	/// A named set of sounds, such as "Explosions", of which one is picked at random each time.
	/// </summary>
	public class AudioCollectionDefinition : ModComponentAbstract
	{
		public List<ReferenceToComponentId> Clips { get; set; } = new List<ReferenceToComponentId>();
	}
}
