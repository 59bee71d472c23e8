/*
 * Wraps another damage logger in a chain. On non-client machines, while enabled, it reports
 * destroyed materials, ammo and energy use to optional callbacks, and it always forwards each call
 * down the chain. Decorate sets the wrapped logger and unlinks any earlier decoration of the same
 * concrete type further down, so each decoration type appears once. Decorate must run before any
 * forwarding method, because the wrapped logger starts out null.
 */
using SeltaVel.Core;
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Planets.Factions.Designs;

namespace SeltaVel.Ftd.DamageLogging
{
    public abstract class DamageLoggerDecoration : IDamageLogger
    {
        private readonly OnMaterialDestroy _callback;
        private readonly OnResourceUsed _ammoUsed;
        private readonly OnResourceUsed _energyUsed;
        private IDamageLogger _baseLogger;

        public bool Disabled { get; set; }

        protected DamageLoggerDecoration(OnMaterialDestroy callback, OnResourceUsed ammoUsed, OnResourceUsed energyUsed)
        {
            this._callback = callback;
            this._ammoUsed = ammoUsed;
            this._energyUsed = energyUsed;
        }

        public IDamageLogger Decorate(IDamageLogger toDecorate)
        {
            // Wrapping itself would make the chain loop on itself, so the logger is returned
            // unchanged.
            if (toDecorate == this)
            {
                return toDecorate;
            }

            this._baseLogger = toDecorate;

            IDamageLogger previous = null;
            // Example: a new WeaponDamageLogger decorating Weapon → Lwc → Base finds the old
            // weapon logger first and takes its BaseLogger, Lwc, as its own base, giving Weapon →
            // Lwc → Base. The walk stops at the logger whose BaseLogger is null.
            for (var logger = this._baseLogger;
                logger.BaseLogger != null;
                logger = logger.BaseLogger)
            {
                if (logger.GetType() != GetType()) { previous = logger; continue; }
                var previousDecoration = previous as DamageLoggerDecoration;
                if (previousDecoration != null) previousDecoration._baseLogger = logger.BaseLogger;
                else _baseLogger = logger.BaseLogger;
            }

            return this;
        }

        #region Overrides of IDamageLogger

        public virtual void GiveResource(float materials, float healthOfEnemy, IHasAFactionDesign teamOfDestroyedEntity,
            Vector3d universePositionOfDamage)
        {
            if (!this.Disabled)
            {
                if (!Net.IsClient)
                {
                    _callback?.Invoke(materials);
                }
            }

            this._baseLogger.GiveResource(materials, healthOfEnemy, teamOfDestroyedEntity, universePositionOfDamage);
        }

        public ObjectId FactionId => this._baseLogger.FactionId;
        public IDamageLogger BaseLogger => this._baseLogger;

        public void AmmoUsed(float ammoUsage)
        {
            if (!this.Disabled)
            {
                if (!Net.IsClient)
                {
                    _ammoUsed?.Invoke(ammoUsage);
                }
            }

            this.BaseLogger.AmmoUsed(ammoUsage);
        }

        public void EnergyUsage(float energyUsage)
        {
            if (!this.Disabled)
            {
                if (!Net.IsClient)
                {
                    _energyUsed?.Invoke(energyUsage);
                }
            }

            this.BaseLogger.EnergyUsage(energyUsage);
        }

        #endregion
    }
}
