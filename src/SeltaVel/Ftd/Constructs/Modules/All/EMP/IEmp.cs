using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.All.EMP
{
	/// <summary>
	/// Full view of the EMP module; everything callers use is in the restricted view.
	/// </summary>
	public interface IEmp : IEmpRestricted, IRestrictedModuleInterface, IFullModuleInterface
	{
	}
}
