// Replacement for the framework's IUniqueIdentifierMaker, written from its callers.

namespace SeltaVel.Constructs.Modules.Main.Id
{
	public interface IUniqueIdentifierMaker : IUniqueIdentifierMakerRestricted
	{
	}
}
