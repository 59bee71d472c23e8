// Replacement for the framework's IAiTargetGetter, written from its callers.

namespace SeltaVel.Ai.Targetting
{
	public interface IAiTargetGetter
	{
	}
}
