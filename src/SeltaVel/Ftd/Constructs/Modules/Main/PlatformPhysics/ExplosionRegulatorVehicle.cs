/*
 * Adapts the shared explosion regulator to a vehicle. It reports the physics module's simulation
 * mass, picks the block nearest the blast as the point the explosion acts on, and pushes each
 * collected force into the rigidbody as an impulse.
 */
using SeltaVel.Common.Explosions;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.Main.PlatformPhysics
{
    public class ExplosionRegulatorVehicle : ExplosionRegulator
    {
        private readonly PlatformPhysics _physics;

        public ExplosionRegulatorVehicle(PlatformPhysics physics)
        {
            _physics = physics;
        }

        public override float UnityMass => (float)_physics.OurPhysicsModule.TotalMass.TotalMass.UnitySimulationMass;
        
        public override Vector3 OurPosition(Vector3 explosionPosition)
        {
            Block block = _physics._construct.AllBasics.GetClosestBlockToGlobalPoint(explosionPosition);
            if (block == null)
            {
                // When no block is returned, the point ten units above the explosion is used
                // instead.
                return explosionPosition + Vector3.up*10;
            }
            return block.GameWorldPosition;
        }

        protected override void Apply(float scaling)
        {
            for (int i = 0; i < Forces.Count; i++)
            {
                ExplosionForce explosionForce = Forces[i];
                _physics.GetRigidbody().AddForce(explosionForce.Direction*explosionForce.ForceMagnitudeAtPosition*scaling, ForceMode.Impulse);
            }
        }
    }
}
