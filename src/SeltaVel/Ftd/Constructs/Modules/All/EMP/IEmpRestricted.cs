/*
 * Registers a new EMP source at a Vector3i with its damage and an IDamageLogger.
 */
using SeltaVel.Core.Types;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.All.EMP
{
	public interface IEmpRestricted : IRestrictedModuleInterface
	{
		void NewEmpSource(Vector3i LP, float empDamage, IDamageLogger gunner);
	}
}
