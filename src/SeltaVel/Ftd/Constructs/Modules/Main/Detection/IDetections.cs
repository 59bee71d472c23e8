/*
 * Adds PurgeOld, with no arguments or result, to IDetectionsRestricted.
 */
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Detection
{
	public interface IDetections : IDetectionsRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
		void PurgeOld();
	}
}
