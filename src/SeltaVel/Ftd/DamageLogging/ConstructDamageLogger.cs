/*
 * Extends the base damage logger for one construct. On non-client machines it adds ammo, energy
 * and destroyed materials to the construct's damage log. During a battle it also reports damage
 * between the player's team and other factions to the instance's strength assessment. It raises a
 * materials-shot-up event as well. Every override finishes by calling the base method, so resource
 * rewards still reach the store.
 */
using SeltaVel.Blocks.Ai.WeaponControl;
using SeltaVel.Core;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Constructs.Modules.Main.Events;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Planets.Instances;

namespace SeltaVel.Ftd.DamageLogging
{
    public class ConstructDamageLogger : BaseDamageLogger
    {
        private readonly IHasAFactionDesign _force;

        /// <summary>
        /// Null until assigned; while it is null, the ammo, energy and material totals are simply
        /// not recorded.
        /// </summary>
        public DamageLog DamageLogForConstruct { get; set; } = null;

        public ConstructDamageLogger(IHasAFactionDesign force)
        {
            this._force = force;
        }

        public IEventsRestricted EventsSystem { get; set; }

        public override void AmmoUsed(float ammoUsage)
        {
            if (!this.Disabled)
            {
                if (!Net.IsClient)
                {
                    if (this.DamageLogForConstruct != null)
                    {
                        this.DamageLogForConstruct.AmmoExpended.Us += ammoUsage;
                    }
                }
            }

            base.AmmoUsed(ammoUsage);
        }

        public override void EnergyUsage(float energyUsage)
        {
            if (!this.Disabled)
            {
                if (!Net.IsClient)
                {
                    if (this.DamageLogForConstruct != null)
                    {
                        this.DamageLogForConstruct.EnergyExpended.Us += energyUsage;
                    }
                }
            }

            base.EnergyUsage(energyUsage);
        }

        public override void GiveResource(float materials, float healthOfEnemy, IHasAFactionDesign teamOfDestroyedEntity,
            Vector3d universePositionOfDamage)
        {
            if (!this.Disabled)
            {
                // Raised before the client check, so this event fires on clients as well, provided
                // the logger is enabled.
                EventsSystem?.MaterialsShotUp.Happened(materials);

                if (!Net.IsClient)
                {
                    if (this.DamageLogForConstruct != null)
                    {
                        this.DamageLogForConstruct.MaterialsDestroyed.Us += materials;
                    }

                    // Strength reporting needs an active battle and healthOfEnemy above 0.85; a
                    // value of 0.85 or less is skipped.
                    if (BattleOrchestrator.Battling && healthOfEnemy > 0.85f)
                    {
                        // When the player's team hits another faction, the victim's design
                        // strength is reported with the materials. The else branch covers the
                        // opposite case using this construct's own design. Damage between two
                        // non-player factions, or within the player's team, is not reported.
                        if (FactionId == GAME_STATE.MyTeam && teamOfDestroyedEntity.FactionId != GAME_STATE.MyTeam)
                        {
                            WorldSpecificationFactionDesign r = teamOfDestroyedEntity.GetDesignReference();
                            if (r != null)
                            {
                                float strength = r.Strength;
                                InstanceSpecification.i.Progression.StrengthAssessment.DamageDoneToFaction(strength, materials);
                            }
                        }
                        else if (FactionId != GAME_STATE.MyTeam &&
                                 teamOfDestroyedEntity.FactionId == GAME_STATE.MyTeam)
                        {
                            WorldSpecificationFactionDesign attackerDesign = _force.GetDesignReference();
                            if (attackerDesign != null)
                            {
                                float attackerStrength = attackerDesign.Strength;
                                InstanceSpecification.i.Progression.StrengthAssessment.DamageDoneToPlayer(attackerStrength, materials);
                            }
                        }
                    }
                }
            }

            // Called even when this logger is disabled, but the base method checks Disabled itself
            // and returns.
            base.GiveResource(materials, healthOfEnemy, teamOfDestroyedEntity, universePositionOfDamage);
        }
    }
}
