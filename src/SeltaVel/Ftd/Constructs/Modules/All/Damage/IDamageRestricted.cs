using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.All.Damage
{
	/// <summary>
	/// Restricted view of the damage module; the damage switches are only on the full view.
	/// </summary>
	public interface IDamageRestricted : IRestrictedModuleInterface
	{
	}
}
