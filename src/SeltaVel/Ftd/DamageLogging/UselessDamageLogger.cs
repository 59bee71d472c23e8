/*
 * Implements the damage-logger interface with every method doing nothing. FactionId keeps its
 * default value and BaseLogger is always null, so a decoration chain would end at it.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Planets.Factions.Designs;

namespace SeltaVel.Ftd.DamageLogging
{
    public class UselessDamageLogger : IDamageLogger
    {
        #region Implementation of IDamageLogger

        public bool Disabled { get; set; }

        public void GiveResource(float materials, float healthOfEnemy, IHasAFactionDesign teamOfDestroyedEntity,
            Vector3d universePositionOfDamage)
        {
        }

        public ObjectId FactionId { get; }

        public IDamageLogger BaseLogger { get; }

        public void AmmoUsed(float ammoUsage)
        {
        }

        public void EnergyUsage(float energyUsage)
        {
        }

        #endregion
    }
}
