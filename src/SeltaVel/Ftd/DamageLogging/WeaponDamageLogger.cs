/*
 * Adds no behaviour; its own type lets Decorate keep only one such logger per chain.
 */
namespace SeltaVel.Ftd.DamageLogging
{
    public class WeaponDamageLogger : DamageLoggerDecoration
    {
        public WeaponDamageLogger(OnMaterialDestroy callback, OnResourceUsed ammoUsed, OnResourceUsed energyUsed) :
            base(callback, ammoUsed, energyUsed)
        {
        }
    }
}
