// Replacement for the framework's INeedsCollider, written from its callers.

namespace SeltaVel.Common.Colliders
{
	public interface INeedsCollider
	{
	}
}
