using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Events
{
	/// <summary>
	/// Full view of the vehicle events module; the events themselves are in the restricted view.
	/// </summary>
	public interface IEvents : IEventsRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
	}
}
