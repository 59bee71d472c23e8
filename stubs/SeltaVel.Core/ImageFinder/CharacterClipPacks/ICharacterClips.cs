// Replacement for the framework's ICharacterClips (a character's pack of voice clips), written from its callers.
using System.Collections.Generic;

namespace SeltaVel.Core.ImageFinder.CharacterClipPacks
{
	public interface ICharacterClips
	{
		string HashName { get; }

		string Name { get; }

		string Description { get; }

		bool Hidden { get; }

		bool IsUnlocked(out string dlcName);

		IEnumerable<string> EnumerateClipnames();
	}
}
