/*
 * Applies a force's pending extra damage to the construct as a series of explosions. Once
 * everything is linked up, a positive ExtraDamage is turned into a material amount to destroy,
 * provided this is a campaign in which this instance is in charge; otherwise an error is logged.
 * The force's value is then zeroed and DoDamage is registered for fixed updates. DoDamage explodes
 * at a random block each tick, passing the shared DamageSimDamageLogger so that destroyed material
 * is counted, and unregisters once the total reaches the target.
 */
using System;
using SeltaVel.Common.Modules;
using SeltaVel.Core;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Constructs.Modules.All.Shell;
using SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Modding;
using SeltaVel.Ftd.Planets.Instances;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.Main.DamageSimulation
{
    [ConstructModule(typeof(IDamageSimulation), typeof(IDamageSimulationRestricted), false)]
    public class MainConstructDamageSimulation : MainConstructModule, IDamageSimulation, IDamageSimulationRestricted,
        IRestrictedModuleInterface, IFullModuleInterface
    {
        public MainConstructDamageSimulation(MainConstruct construct) : base(construct)
        {
        }

        private float _materialDamageToDo;

        private DamageSimDamageLogger _damageLogger = new DamageSimDamageLogger();

        protected override void CleanUp(CleanUpPhase phase)
        {
        }

        public override void AfterEverythingLinkedUp()
        {
            float extraDamage = _construct.GetForce().ZENLELIX.ExtraDamage;
            if (extraDamage > 0f)
            {
                if (InstanceSpecification.i.Header.IsAnyCampaignAndImInCharge)
                {
                    AdvLogger.LogEvent(string.Format("Extra damage found to be {0}- beginning the damage simulation", extraDamage));
                    // Zeroing the force's value before starting means a later pass over the same
                    // force finds nothing left to apply.
                    _construct.GetForce().ZENLELIX.ExtraDamage = 0f;
                    // The target is the extra damage times the construct's material cost including
                    // drones. For example, 0.25 × 40000 gives 10000 material to destroy.
                    _materialDamageToDo = extraDamage * _construct.AllBasics.GetResourceCost(ValueQueryType.IncludeDrones).Material;
                    _construct.Scheduler.RegisterForFixedUpdate(DoDamage);
                    return;
                }

                AdvLogger.LogError(
                    string.Format(
                        "Extra damage was {0} but we are a {1} in {2} game type- ignoring.", extraDamage,
                        Net.Describe(),
                        InstanceSpecification.i.Header.Type));
            }
        }

        private void DoDamage(ITimeStep timeStep)
        {
            // Progress is the logger's running total, so only explosions given this logger count
            // toward the target.
            float damageRemaining = _materialDamageToDo - _damageLogger.TotalDestroyedMaterials;
            if (damageRemaining <= 0f)
            {
                _construct.Scheduler.UnregisterForFixedUpdate(DoDamage);
                return;
            }

            Vector3 position = Vector3.zero;
            // Up to five tries are made to get a random block. If all five return null, position
            // stays zero, no explosion happens this tick, and the next tick tries again.
            for (int i = 0; i < 5; i++)
            {
                BlockInShell blockInShell = _construct.Shell.Up.RandomBlock();
                if (blockInShell != null)
                {
                    // The explosion point is one cell above the chosen block, converted to world
                    // space.
                    position = _construct.SafeLocalToGlobal((Vector3) (blockInShell.LocalPosition + Vector3i.up));
                    break;
                }
            }

            // Zero is used as "no block found", so a computed point exactly at the world origin
            // also skips the explosion.
            if (position != Vector3.zero)
            {
                // The value passed to the explosion depends on how much damage is left. With 25000
                // remaining it is 10000; with exactly 10000 remaining it is 1000, because the test
                // is strict.
                float materialLimit = 1000f;
                if (damageRemaining > 10000f)
                {
                    materialLimit = 10000f;
                }

                ExplosionDamageDescription explosionDamageDescription = new ExplosionDamageDescription(_damageLogger,
                    materialLimit, 15f, position, false, false);
                _construct.Explosions.Explosion(explosionDamageDescription);
            }
        }
    }
}
