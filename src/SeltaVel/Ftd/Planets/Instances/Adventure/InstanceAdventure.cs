/*
 * Holds the saved adventure state for one instance: the map's warp gates, the current warp plane
 * type with its difficulty and time spent in it, the primary force's ID with a history of its
 * positions, and counters for distance travelled and build-up. Only plain values are serialised.
 * The primary force and its positions are marked JsonIgnore and are looked up through ForceManager
 * from PrimaryForceId each time they are read. DeepCopy gives a separate instance with its own
 * position buffer and gate list.
 */
using System.Collections.Generic;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using UnityEngine;
using Newtonsoft.Json;

namespace SeltaVel.Ftd.Planets.Instances.Adventure
{
    /// <summary>
    /// Contains Instance variables for adventure
    /// </summary>
    [System.Serializable]
    public class InstanceAdventure
    {

        public List<MapWarpGate> WarpGates
        {
            get;
            set;
        }


        public WarpGateType CurrentPlaneType
        {
            get;
            set;
        }

        public float TimeInWarpPlane
        {
            get;
            set;
        }
        public float WarpPlaneDifficulty
        {
            get;
            set;
        }

        /// <summary>
        /// ID of primary force
        /// </summary>
        public ObjectId PrimaryForceId
        {
            get;
            set;
        }



        public CircularBuffer<Vector3> PrimaryForcePositions
        {
            get;
            set;
        }
        public float TimeSinceWeLoggedPosition
        {
            get;
            set;
        }

        public float DistanceTravelledSinceWarpGateSpawned
        {
            get;
            set;
        }

        public float DistanceTravelledSinceForcesSpawned
        {
            get;
            set;
        }

        public float DistanceTravelledSinceResourceSpawned
        {
            get;
            set;
        }

        public float HunterFleetBuildUp
        {
            get;
            set;
        }

        public float InstanceWeatherPoorness
        {
            get;
            set;
        }




        public InstanceAdventure()
        {
            CurrentPlaneType = WarpGateType.Harder;
            // The position history is created with a size argument of 60, and DeepCopy copies it
            // through the buffer's own DeepCopy instead of sharing it.
            PrimaryForcePositions = new CircularBuffer<Vector3>(60);
            WarpGates = new List<MapWarpGate>();
            WarpPlaneDifficulty = 1f;
        }

        public InstanceAdventure DeepCopy()
        {
            // The object initialiser runs the constructor first, so the copy starts with the
            // defaults and a new empty WarpGates list, and the listed values then overwrite the
            // defaults.
            InstanceAdventure copy = new InstanceAdventure
            {
                TimeInWarpPlane = TimeInWarpPlane,
                PrimaryForceId = PrimaryForceId,
                PrimaryForcePositions = PrimaryForcePositions.DeepCopy(),
                DistanceTravelledSinceForcesSpawned = DistanceTravelledSinceForcesSpawned,
                DistanceTravelledSinceResourceSpawned = DistanceTravelledSinceResourceSpawned,
                DistanceTravelledSinceWarpGateSpawned = DistanceTravelledSinceWarpGateSpawned,
                TimeSinceWeLoggedPosition = TimeSinceWeLoggedPosition,
                HunterFleetBuildUp = HunterFleetBuildUp,
                WarpPlaneDifficulty = WarpPlaneDifficulty,
                InstanceWeatherPoorness = InstanceWeatherPoorness,
                CurrentPlaneType = CurrentPlaneType
            };

			// Gates are added one by one into the copy's own list, so later additions or removals
			// on either list do not affect the other.
			WarpGates.ForEach(t => copy.WarpGates.Add(t));

			return copy;
        }

        [JsonIgnore]
        public bool PrimaryForceExists
        {
            // The ID is resolved through ForceManager on every call, and a null lookup result
            // counts as no primary force.
            get { return PrimaryForce != null; }
        }

        [JsonIgnore]
        public Force PrimaryForce
        {
            get { return ForceManager.Instance.GetForceByID(PrimaryForceId); }
        }

        [JsonIgnore]
        public Vector3 PrimaryForcePosition
        {
            // Both position properties dereference PrimaryForce without a check, so callers test
            // PrimaryForceExists first, since a null lookup here raises NullReferenceException.
            get { return PrimaryForce.C.GetPositionForForce(); }
        }

        [JsonIgnore]
        public Vector3d PrimaryForceUniversePosition
        {
            get { return PrimaryForce.C.GameObject.GlobalPosition.GetCoord().UniversalPosition; }

        }


    }
}
