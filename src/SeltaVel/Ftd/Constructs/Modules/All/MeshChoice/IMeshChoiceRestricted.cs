using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.All.MeshChoice
{
	/// <summary>
	/// Restricted view of the mesh choice module.
	/// </summary>
	public interface IMeshChoiceRestricted : IRestrictedModuleInterface
	{
	}
}
