/*
 * Test damager that fires one pooled APS shell. The constructor turns the module types into shell
 * parts and one default parameter set per module. Spawn builds the shell model, works out its
 * launch speed, and activates a projectile at Position moving along Direction. Shell must be built
 * before CalcSpeed, which reads it.
 */
using System.Linq;
using SeltaVel.Core.Pooling;
using SeltaVel.Ftd.DamageModels;
using SeltaVel.Ftd.Game.Pools;
using UnityEngine;
using Vectrosity;

namespace SeltaVel.Ftd.DamageTesting
{
    public class ApsShell : AbstractDamager
    {
        public Vector3 Direction { get; }
        public Vector3 Position { get; }

        public float GuageMm { get; }
        public float BarrelLength { get; set; } = 5;
        
        public float BarrelSpeedModifier { get; set; } = 1;
        
        private ShellModuleParams[] Parameters;
        private ShellModelPartsAndMesh ShellModelPartsAndmesh;
        private ShellModel Shell;

        public ApsShell(Vector3 position, Vector3 direction, float guageMm, params ShellModuleType[] types)
        {
            ShellModelPartsAndmesh =
                new ShellModelPartsAndMesh(
                    types.Select(t => ShellModuleDictionary.Instance.GetModule(t)).ToList(), 0);
            Parameters = new ShellModuleParams[types.Length];
            for (int i = 0; i < Parameters.Length; i++)
            {
                Parameters[i] = new ShellModuleParams();
            }

            Direction = direction;
            Position = position;
            GuageMm = guageMm;
        }
        
        public override void Spawn()
        {
            // The gauge is converted from millimetres to metres, so 250 becomes 0.25.
            Shell = new ShellModel(ShellModelPartsAndmesh, Parameters.ToList(), GuageMm/1000, 1f);

            float velocity = CalcSpeed();

            // The velocity is Direction times speed, so a non-unit Direction also scales the
            // launch speed.
            AdvPooledProjectile advPooledProjectile = Pooler.GetPool<AdvProjectilePool>().ActivateHere(Position, Direction * velocity, Shell, Network.AllocateViewID());
            advPooledProjectile.SetGunner(GetRunnerReward());
        }

        float CalcSpeed()
        {
            // Speed is muzzle velocity times the burn factor for this barrel length, then times
            // the shell's and this damager's speed modifiers. BarrelLength defaults to 5 and
            // BarrelSpeedModifier to 1.
            float launchSpeed = Shell.Propellant.MuzzleVelocity *
                                 ShellConstants.PropellantBurnForBarrelLength(BarrelLength,
                                     Shell.Propellant.PropellantAmount, Shell.Diameter);
            float velocity = launchSpeed * Shell.Propellant.SpeedModifier * BarrelSpeedModifier;
            return velocity;
        }
    }
}
