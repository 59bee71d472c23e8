/*
 * Exposes only a read-only Activated flag, with no way to set it.
 */
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.ColliderTriggers
{
	public interface IColliderTriggersRestricted : IRestrictedModuleInterface
	{
		bool Activated { get; }
	}
}
