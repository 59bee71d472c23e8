/*
 * Declares delegates for material loss and resource use, and an interface for anything that
 * reports a faction id and design. It also declares a damage logger that is given resources and
 * ammo and energy usage, and that can point to a base logger.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Planets.Factions.Designs;

namespace SeltaVel.Ftd.DamageLogging
{
    public delegate void OnMaterialDestroy(float materialsDestroyed);

    /// <summary>
    /// Used for both ammo and energy amounts.
    /// </summary>
    public delegate void OnResourceUsed(float used);

    public interface IHasAFactionDesign
    {
        ObjectId FactionId { get; }

        WorldSpecificationFactionDesign GetDesignReference();
    }

    public interface IDamageLogger
    {
        bool Disabled { get; set; }

        /// <summary>
        /// Takes the destroyed entity's faction-design holder and a double-precision universe
        /// position of the damage.
        /// </summary>
        void GiveResource(float materials, float healthOfEnemy, IHasAFactionDesign teamOfDestroyedEntity, Vector3d universePositionOfDamage);

        ObjectId FactionId { get; }

        IDamageLogger BaseLogger { get; }
        void AmmoUsed(float ammoUsage);
        void EnergyUsage(float energyUsage);
    }
}
