// Replacement for the framework's IBasicRenderable, written from its callers.

namespace SeltaVel.Constructs.Blocks.Parts
{
	public interface IBasicRenderable
	{
	}
}
