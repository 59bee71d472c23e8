/*
 * Counts the material destroyed by damage-simulation explosions. GiveResource adds its materials
 * to TotalDestroyedMaterials, and ammo and energy usage are ignored. FactionId and BaseLogger have
 * no setter or initializer, so they keep their default values.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.DamageLogging;

namespace SeltaVel.Ftd.Constructs.Modules.Main.DamageSimulation
{
    public class DamageSimDamageLogger : IDamageLogger
    {
        public bool Disabled { get; set; } = false;

        public void GiveResource(float materials, float healthOfEnemy, IHasAFactionDesign teamOfDestroyedEntity,
            Vector3d universePositionOfDamage)
        {
            // Only materials is used. The health, faction and position arguments have no effect on
            // the total.
            TotalDestroyedMaterials += materials;
        }

        public ObjectId FactionId { get; }

        public IDamageLogger BaseLogger { get; }

        public void AmmoUsed(float ammoUsage)
        {
        }

        public void EnergyUsage(float energyUsage)
        {
        }

        public float TotalDestroyedMaterials = 0f;
    }
}
