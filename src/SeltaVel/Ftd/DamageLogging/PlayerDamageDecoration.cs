/*
 * Adds no behaviour; its own type lets Decorate keep only one such logger per chain.
 */
namespace SeltaVel.Ftd.DamageLogging
{
    public class PlayerDamageDecoration : DamageLoggerDecoration
    {
        public PlayerDamageDecoration(OnMaterialDestroy callback, OnResourceUsed ammoUsed, OnResourceUsed energyUsed) :
            base(callback, ammoUsed, energyUsed)
        {
        }
    }
}
