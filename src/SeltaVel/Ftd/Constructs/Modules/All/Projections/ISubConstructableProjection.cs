/*
 * Exposes CheckIfToProject and ProjectToMainArray, plus an IMultiBlocksStorage and min and max
 * Vector3i bounds in the main array.
 */
using SeltaVel.Core.Types;
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.All.Projections
{
	public interface ISubConstructableProjection : ISubConstructableProjectionRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
		bool CheckIfToProject();

		void ProjectToMainArray();

		IMultiBlocksStorage TheMultiBlocksArray { get; }

		Vector3i MinBoundingBoxInMainArray { get; }

		Vector3i MaxBoundingBoxInMainArray { get; }
	}
}
