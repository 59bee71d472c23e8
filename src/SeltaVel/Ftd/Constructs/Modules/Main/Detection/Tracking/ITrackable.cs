/*
 * Exposes the velocity, centre of mass, unique id and destroyed flag that a trackable object
 * reports to tracking code.
 */
using SeltaVel.Core.Timing;
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Detection.Tracking
{
    public interface ITrackable
    {
        Vector3 VelocityVector { get; }

        Vector3 CentreOfMass { get; }

        int UniqueId { get; }

        bool Destroyed { get; }
    }
}
