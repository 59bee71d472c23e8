// Replacement for the framework's IAdder (something that adds entries to the change log when constructed), written from its callers.
namespace SeltaVel.Core.ChangeControl
{
	public interface IAdder
	{
	}
}
