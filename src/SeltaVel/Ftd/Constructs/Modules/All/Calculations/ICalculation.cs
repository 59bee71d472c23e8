/*
 * Adds a readable and writable TestBool property to ICalculationRestricted.
 */
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.All.Calculations
{
	public interface ICalculation : ICalculationRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
		bool TestBool { get; set; }
	}
}
