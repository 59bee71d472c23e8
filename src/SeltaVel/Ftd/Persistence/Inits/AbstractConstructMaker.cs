/*
 * Base for construct makers; subclasses supply the construct, force name and type, and the force
 * is renamed only when AssignNameToForce is set.
 */
using Assets.Scripts.Persistence;
using SeltaVel.Core.Logger;
using UnityEngine;

namespace SeltaVel.Ftd.Persistence.Inits
{
    public abstract class AbstractConstructMaker : IConstructMaker
    {
        public bool AssignNameToForce { get; set; } = false;

        public abstract MainConstruct GetConstruct(Force force, bool forceIsNew);

        /// <summary>
        /// With no drones, GetDrone returns false with a null maker and a zero offset, matching the
        /// DroneCount of 0.
        /// </summary>
        public virtual bool GetDrone(int iDroneIndex, out IConstructMaker maker, out Vector3 localPosition, out Quaternion localRotation)
        {
            localPosition = Vector3.zero;
            localRotation = Quaternion.identity;
            maker = null;
            return false;
        }


        public virtual int DroneCount { get; } = 0;

        public abstract string GetNameForForce();

        public abstract enumConstructableTypes GetConstructType();
        

    }
}
