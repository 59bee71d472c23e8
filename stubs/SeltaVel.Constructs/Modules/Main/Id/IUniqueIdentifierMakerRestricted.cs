// Replacement for the framework's IUniqueIdentifierMakerRestricted, written from its callers.

namespace SeltaVel.Constructs.Modules.Main.Id
{
	public interface IUniqueIdentifierMakerRestricted
	{
	}
}
