/*
 * Adds BlockChanged, taking a Vector3i position, to IPathsRestricted.
 */
using SeltaVel.Core.Types;
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.All.Paths
{
	public interface IPaths : IPathsRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
		void BlockChanged(Vector3i AP);
	}
}
