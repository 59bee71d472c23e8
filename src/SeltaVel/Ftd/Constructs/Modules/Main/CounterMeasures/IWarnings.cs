using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.CounterMeasures
{
	/// <summary>
	/// Full view of the warning module; everything callers use is in the restricted view.
	/// </summary>
	public interface IWarnings : IWarningsRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
	}
}
