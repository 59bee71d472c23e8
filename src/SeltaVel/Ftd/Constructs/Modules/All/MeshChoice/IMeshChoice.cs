using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.All.MeshChoice
{
	/// <summary>
	/// Full view of the mesh choice module.
	/// </summary>
	public interface IMeshChoice : IMeshChoiceRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
	}
}
