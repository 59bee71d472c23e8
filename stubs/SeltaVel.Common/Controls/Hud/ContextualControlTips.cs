// Replacement for the framework's ContextualControlTips, written from its callers.

namespace SeltaVel.Common.Controls.Hud
{
	public class ContextualControlTips
	{
	}
}
