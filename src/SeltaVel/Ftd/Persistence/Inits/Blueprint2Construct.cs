/*
 * Turns a loaded Blueprint into a MainConstruct for a prepared force, and exposes the blueprint's
 * non-subconstructable SCs entries as drones. Each drone is wrapped in its own Blueprint2Construct
 * so that BlueprintInitialisation can spawn it recursively. GetConstruct resets the force's
 * resource state before conversion. It also records the blueprint's saved force id against the new
 * one in IdConverter.
 */
using System;
using System.Text;
using Assets.Scripts;
using Assets.Scripts.Persistence;
using SeltaVel.Ftd.Modes.Campaign.Saving.Headers;
using SeltaVel.Modding;
using UnityEngine;

namespace SeltaVel.Ftd.Persistence.Inits
{
    public class Blueprint2Construct : AbstractConstructMaker
    {
        private readonly Blueprint _blueprint;
        private readonly SpawnInstructions _instruction;

        public Blueprint GetTheBlueprint()
        {
            return _blueprint;
        }


        public Blueprint2Construct(Blueprint blueprint, SpawnInstructions instruction)
        {
            _blueprint = blueprint;
            _instruction = instruction;
        }

        /// <summary>
        /// Only a new force copies the blueprint's ZENLELIX. Capacities are zeroed either way, and
        /// stored material and energy are zeroed too unless the spawn instructions carry
        /// MaintainState.
        /// </summary>
        public override MainConstruct GetConstruct(Force force, bool forceIsNew)
        {
            if (forceIsNew)
            {
                if (_blueprint.ZENLELIX != null)
                {
                    force.ZENLELIX.CopyFrom(_blueprint.ZENLELIX.ZENLELIX);
                    
                }
            }

            var lcsi = force.ZENLELIX;
            lcsi.MaterialCapacity = 0;
            lcsi.EnergyCapacity = 0;
            if (_instruction.HasAFlagNoGarbage(SpawnInstructions.MaintainState)) { }
            else
            {
                lcsi.Material = 0;
                lcsi.Energy = 0;
            }

            var theConstructable = BlueprintConverter.Convert(force, _blueprint, _instruction);

            // Maps the force id saved in the blueprint to the live force id, so later lookups
            // through IdConverter.GetLatestNewId find the spawned force.
            IdConverter.RecordChangeInForceId(_blueprint.ForceId, force.Id.Id);

            return theConstructable;
            
        }

        public override int DroneCount
        {
            get
            {
                int count = 0;
                for (int i = 0; i < _blueprint.SCs.Count; ++i)
                {
                    var sc = _blueprint.SCs[i];
                    if (!sc.IsSubConstructable())
                        count++;
                }
                return count;
            }
        }

        /// <summary>
        /// Walks SCs counting only non-subconstructable entries, using the same test as DroneCount;
        /// for SCs [sub, drone, sub, drone], index 1 returns SCs[3]. An index past the last drone
        /// returns false with a null maker.
        /// </summary>
        public override bool GetDrone(int iDroneIndex, out IConstructMaker maker, out Vector3 localPosition, out Quaternion localRotation)
        {
            int startIndex = 0;
            for (int i = 0; i < _blueprint.SCs.Count; ++i)
            {
                var sc = _blueprint.SCs[i];
                if (!sc.IsSubConstructable())
                {
                    if (iDroneIndex == startIndex)
                    {
                        localPosition = sc.LocalPosition;
                        localRotation = sc.LocalRotation;
                        maker = new Blueprint2Construct(_blueprint.SCs[i], _instruction) { AssignNameToForce = true};
                        return true;
                    }
                    startIndex++;
                }
            }

            localPosition = Vector3.zero;
            localRotation = Quaternion.identity;
            maker = null;
            return false;

        }


        public override string GetNameForForce()
        {
            return _blueprint.blueprintName;
        }

        public override enumConstructableTypes GetConstructType()
        {
            return _blueprint.GetConstructableType();
        }
    }
}
