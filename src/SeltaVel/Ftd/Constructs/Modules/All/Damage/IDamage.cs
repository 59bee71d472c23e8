/*
 * Adds a settable DoDamageCalcs flag and a read-only EndangeredBlocks count.
 */
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.All.Damage
{
	public interface IDamage : IDamageRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
		bool DoDamageCalcs { get; set; }

		int EndangeredBlocks { get; }
	}
}
