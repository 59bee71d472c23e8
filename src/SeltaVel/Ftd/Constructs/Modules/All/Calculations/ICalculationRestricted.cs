/*
 * Finds the closest AdvAmmoController to a Vector3i position.
 */
using SeltaVel.Core.Types;
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.All.Calculations
{
	public interface ICalculationRestricted : IRestrictedModuleInterface
	{
		AdvAmmoController GetClosestAmmoController(Vector3i LP);
	}
}
