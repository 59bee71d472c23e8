/*
 * Adds no behaviour; its own type lets Decorate keep one such logger per chain.
 */
namespace SeltaVel.Ftd.DamageLogging
{
    public class LwcDamageLogger : DamageLoggerDecoration
    {
        public LwcDamageLogger(OnMaterialDestroy callback, OnResourceUsed ammoUsed, OnResourceUsed energyUsed) :
            base(callback, ammoUsed, energyUsed)
        {
        }
    }
}
