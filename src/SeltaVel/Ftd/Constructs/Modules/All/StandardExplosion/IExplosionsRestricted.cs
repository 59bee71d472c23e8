/*
 * Takes an ExplosionDamageDescription through Explosion, and exposes ClearAllExplosions with no
 * arguments.
 */
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion
{
	public interface IExplosionsRestricted : IRestrictedModuleInterface
	{
		void Explosion(ExplosionDamageDescription ExplosionInfo);

		void ClearAllExplosions();
	}
}
