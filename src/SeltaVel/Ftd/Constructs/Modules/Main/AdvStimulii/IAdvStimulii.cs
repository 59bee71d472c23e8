using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.AdvStimulii
{
	/// <summary>
	/// Full view of the complex controller (stimulus) module.
	/// </summary>
	public interface IAdvStimulii : IAdvStimuliiRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
	}
}
