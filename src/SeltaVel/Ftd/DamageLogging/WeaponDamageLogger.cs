namespace SeltaVel.Ftd.DamageLogging
{
    /// <summary>
    /// Used for both ammo and energy amounts, despite its parameter name.
    /// </summary>
    public delegate void OnResourceUsed(float ammoUsage);

    public class WeaponDamageLogger : DamageLoggerDecoration
    {
        public WeaponDamageLogger(OnMaterialDestroy callback, OnResourceUsed ammoUsed, OnResourceUsed energyUsed) :
            base(callback, ammoUsed, energyUsed)
        {
        }
    }
}
