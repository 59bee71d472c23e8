/*
 * Adds TriggerMeInstantaneously to IColliderTriggersRestricted, which exposes the Activated flag.
 */
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.ColliderTriggers
{
	public interface IColliderTriggers : IColliderTriggersRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
		void TriggerMeInstantaneously();
	}
}
