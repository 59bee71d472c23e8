/*
 * Turns a list of rack shells into one combined detonation at a construct cell. It sums explosive,
 * EMP and fragment figures over the whole list, then applies an EMP source, a blast and a fragment
 * burst to the construct, but only if the construct still exists. GetADelay returns a random value
 * between 0.05 and 0.1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Constructs.Modules.Main;
using SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion;
using SeltaVel.Ftd.DamageLogging;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Ftd.Game;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Ftd.Weapons;
using UnityEngine;
using Random = UnityEngine.Random;

namespace SeltaVel.Blocks.AdvCannonComponents.Shell_Model
{
    public class ShellRackExplosions
    {
        public static float GetADelay()
        {
            return Aux.RandomRange(0.05f, 0.1f);
        }

        public static void ExplodeShellList(List<ShellModel> shells, Vector3i localPosition, Quaternion rotation,
            IDamageLogger gunner, IAllConstructBlock C)
        {
            // A null or empty list does nothing.
            if (shells != null && shells.Count > 0)
            {
                // Only the first shell's diameter sets the clip factor, and that factor is applied
                // to every shell in the list.
                float factor = ShellConstants.GetDiameterClipExplosionFactor(shells.First().Diameter);
                float explDmg = ShellConstants.GetClippedShellExplosiveDamage(shells, factor);
                float explosionRadius = PayloadDerivedValues.GetExplosionRadius(explDmg);
                float empDmg = ShellConstants.GetClippedShellEmpDamage(shells, factor);
                int fragCount = ShellConstants.GetClippedShellFragCount(shells);
                // The burst count is capped at 10. For example, 25 frags give 10 bursts, while 4
                // frags give 4.
                int burstCount = Mathf.Min(10, fragCount);
                // doing this calc only once instead of for all frags
                float fragDmg = ShellConstants.GetClippedShellFragDamage(fragCount, burstCount, shells, factor);

                Vector3 averageVelocity = Vector3.zero;

                // On a destroyed construct no damage of any kind is applied, even though the
                // values above were already computed.
                if (!C.Destroyed)
                {
                    Vector3 explosionPosition = C.SafeLocalToGlobal(localPosition);
                    if (empDmg > 0)
                    {
                        // The EMP source takes the local cell, while the blast below uses the
                        // global position.
                        C.EmpRestricted.NewEmpSource(localPosition, empDmg, gunner);
                    }

                    // Fragments inherit the construct's current velocity, so they launch relative
                    // to a moving construct.
                    averageVelocity = C.PartPhysicsRestricted.iVelocities.VelocityVector;
                    
                    if (explDmg > 0)
                    {
                        ExplosionDamageDescription ds = new ExplosionDamageDescription(gunner, explDmg, explosionRadius,
                            explosionPosition, true, true);
                        // is this the main construct? then will assign main construct buffer check
                        if (C.IsMain)
                        {
                            ds.MainConstruct = C;
                            ds.MainConstructCell = localPosition;
                        }

                        ExplosionCreator.Explosion(C, ds);
                    }

                    FragGenerator frags = new FragGenerator(explosionPosition, rotation, averageVelocity, gunner, null);

                    // Fragment damage comes from the single fragDmg calculation above, paired with
                    // the shared fragment armour-piercing and speed constants.
                    WeaponConfig fragConfig = new WeaponConfig
                    {
                        KineticDamage = fragDmg,
                        ArmourPiercing = SharedWeaponConstants.FragAP,
                        Speed = ShellConstants.FragVelocity
                    };
                    frags.CreateFrags(fragConfig, burstCount, 180f, 0f, int.MaxValue);
                }
            }
        }
    }
}
