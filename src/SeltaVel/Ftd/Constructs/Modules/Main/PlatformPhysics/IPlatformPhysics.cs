/*
 * Splits a construct's physics module into a full interface that adds HoldStill and a restricted
 * one. The restricted one exposes the rigidbody, force requests, drag values and their
 * descriptions, an explosion regulator and a hook for collider changes.
 */
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.PlatformPhysics
{
    public interface IPlatformPhysics : IPlatformPhysicsRestricted, IFullModuleInterface
    {
        void HoldStill();
    }

    public interface IPlatformPhysicsRestricted : IRestrictedModuleInterface
    {
        float AltitudeThrustModifier { get; }

        UnityEngine.Vector3 GetWorldDragApplicationPosition();

        SeltaVel.Common.Forces.VehicleForces Forces { get; }

        UnityEngine.Rigidbody GetRigidbody();

        void RequestForce(SeltaVel.Common.Forces.IVehicleForce force); 

        UnityEngine.Vector3 LocalDragForce { get; }
        SeltaVel.Common.Explosions.IExplosionRegulator ExplosionRegulator { get; }

        /// <summary>
        /// The direction is an integer grid vector, and withFriction defaults to false.
        /// </summary>
        string GetDragString(SeltaVel.Core.Types.Vector3i dirVector, bool withFriction = false);

        string GetAngularDragString();

        void CollidersChanged();
    }
}
