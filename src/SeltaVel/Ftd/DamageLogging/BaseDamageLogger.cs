/*
 * Acts as the innermost logger of a damage-logger chain. Setup binds it to a faction and a
 * resource store, and GiveResource passes destroyed materials to that store as resources and
 * experience. The ammo and energy hooks do nothing here and are left for subclasses. CleanUp
 * disables the logger and drops the store, after which every GiveResource call returns at once.
 */
using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;

namespace SeltaVel.Ftd.DamageLogging
{
    public class BaseDamageLogger : IDamageLogger
    {
        private IResourceStore _resourceStore;

        public ObjectId FactionId { get; private set; }

        /// <summary>
        /// Always null, which is what ends the walk down a chain in
        /// DamageLoggerDecoration.Decorate.
        /// </summary>
        public IDamageLogger BaseLogger => null;

        public bool Disabled { get; set; } = false;

        public virtual void AmmoUsed(float ammoUsage)
        {
        }

        public virtual void EnergyUsage(float energyUsage)
        {
        }

        public void CleanUp()
        {
            this.Disabled = true;
            this._resourceStore = null;
        }

        public virtual void GiveResource(float materials, float healthOfEnemy,
            IHasAFactionDesign teamOfDestroyedEntity, Vector3d universePositionOfDamage)
        {
            if (this.Disabled)
                return;
            if (!Net.IsClient)
            {
                if (this._resourceStore != null)
                    this._resourceStore.GiveResourceAndExp(materials, teamOfDestroyedEntity.FactionId,
                        universePositionOfDamage);
                else
                    AdvLogger.LogError("Gunner Reward has not been set up.");
            }
        }

        public void Setup(ObjectId factionId, IResourceStore store)
        {
            this.FactionId = factionId;
            this._resourceStore = store;
            // A null store or a mismatched faction is still kept and only logged, so a later
            // GiveResource logs an error instead of rewarding.
            if (this._resourceStore == null)
            {
                AdvLogger.LogError("Gunner reward created with a null resource store");
            }
            else if (this.FactionId != store.TeamId)
            {
                AdvLogger.LogError(
                    $"The faction ID is not the same as the store ID: {this.FactionId.Id} {store.TeamId.Id}");
            }
        }
    }
}
