/*
 * Declares the named vehicle events a construct exposes and the contract each event follows. Code
 * that notices something calls Happened with a magnitude, and listeners read a value back through
 * GetValue. Each event also has a name, a description and a constant flag.
 */
using SeltaVel.Ftd.Avatar;
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Events
{
    public interface IEventsRestricted : IRestrictedModuleInterface
    {
        VehicleEvent CramFire { get; }
        VehicleEvent Spawn { get; }
        VehicleEvent BlockLost { get; }
        VehicleEvent OrderGiven { get; }
        VehicleEvent ProjectileWarning { get; }
        VehicleEvent MaterialsShotUp { get; }
        VehicleEvent MaterialSent { get; }
        VehicleEvent MaterialReceived { get; }
        VehicleEvent EnergySent { get; }
        VehicleEvent EnergyReceived { get; }
        VehicleEvent MaterialDumpFound { get; }
        VehicleEvent TargetSpotted { get; }
        VehicleEvent TargetDead { get; }
        VehicleEvent MissileReloaded { get; }
        VehicleEvent MissileFired { get; }
        VehicleEvent ApsFired { get; }
    }

    public interface IVehicleEvent
    {
        void Happened(float magnitude);
        /// <summary>
        /// The listener id is passed by ref, so the event can assign or change it for the caller.
        /// destructive defaults to true.
        /// </summary>
        float GetValue(ref long myListenerId, bool destructive = true);
        string Name { get; }
        string Description { get; }
        bool IsAConstant { get; }
    }
}
