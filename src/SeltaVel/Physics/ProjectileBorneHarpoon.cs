/*
 * Tracks a harpoon cable that runs from a block to a moving harpoon position source. The cable has
 * a length limit that is checked against the straight-line distance. Validity is a one-way latch
 * and the attach time is kept for timing. A list of waypoints lets the drawn cable bend:
 * DropWaypoint records harpoon positions along its path, and UpdateWaypoints pulls each waypoint
 * toward the cable line or the block until it is removed. GetLineSegment turns the block, the
 * waypoints and the harpoon into the cable's points.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ui.Displayer.Types;
using UnityEngine;

namespace SeltaVel.Physics
{
    public class ProjectileBorneHarpoon
    {
        public readonly ulong HarpoonId = 0;

        /// <summary>
        /// This is zero once the source is invalid, so CurrentLength then measures from the block
        /// to the world origin.
        /// </summary>
        public Vector3 CurrentPosition => fnHarpoonConnection.Valid ?  fnHarpoonConnection.Position : Vector3.zero;
        public float CurrentLength => (CurrentPosition - CableConnection.GameWorldPosition).magnitude;
        public Vector3 DirToHarpoon => (CurrentPosition - CableConnection.GameWorldPosition).normalized;

        /// <summary>
        /// The drawn points are the block at index 0, then the waypoints, then the harpoon at index
        /// LineSegments. That makes LineSegments + 1 points in all.
        /// </summary>
        public int LineSegments => 1 + _waypoints.Count;

        public Block CableConnection { get; set; }
        public IMainConstructBlock CableConstructable { get; set; }

        public Core.Returns.IPositionReturn fnHarpoonConnection { get; set; }
        public IMainConstructBlock HarpoonConstructable { get; set; }
        public float CableLength { get; }

        private List<Waypoint> _waypoints = new List<Waypoint>();
        private bool _valid = true;
        private float _attachTime = -1;
        private bool _attachedAndReadyToUse = false;

        public ProjectileBorneHarpoon(Block cableConnTransform, IMainConstructBlock cableConnConstructable, Core.Returns.IPositionReturn harpoonConnTransform, float length, ulong id)
        {
            CableConnection = cableConnTransform;
            CableConstructable = cableConnConstructable;
            fnHarpoonConnection = harpoonConnTransform;
            CableLength = length;
            HarpoonId = id;
        }

        /// <summary>
        /// This is a latch: setting true is ignored, so once the harpoon is invalid it stays
        /// invalid.
        /// </summary>
        public bool Valid
        {
            get => _valid;
            set
            {
                if (!value)
                    _valid = false;
            }
        }

        /// <summary>
        /// Seconds since AttachedAndReadyToUse was last assigned, or 0 if it has never been
        /// assigned.
        /// </summary>
        public float AttachedFor
        {
            get
            {
                if (_attachTime == -1)
                {
                    return 0;
                }
                else
                    return Time.time - _attachTime;
            }
        }

        public bool AttachedAndReadyToUse
        {
            get{ return _attachedAndReadyToUse; }
            // Any assignment, even false, restarts the attach timer.
            set
            {
                _attachTime = Time.time;
                _attachedAndReadyToUse = value;
            }
        }

        /// <summary>
        /// An index past the last waypoint returns the harpoon position.
        /// </summary>
        public Vector3 GetLineSegment(int index)
        {
            if (index == 0)
            {
                return CableConnection.GameWorldPosition;
            }
            else
                return (index - 1) < _waypoints.Count ? _waypoints[index - 1].Position : CurrentPosition;
        }

        /// <summary>
        /// Latches invalid when an endpoint is missing, when the position source is invalid, or
        /// when the straight distance exceeds CableLength, for example 60 against a length of 50.
        /// </summary>
        public bool CheckValidity()
        {
            if (CableConnection == null || fnHarpoonConnection == null || !fnHarpoonConnection.Valid)
            {
                Valid = false;
            }
            else if (CurrentLength > CableLength)
            {
                Valid = false;
            }
            return Valid;
        }

        public class Waypoint
        {
            public Vector3 Position { get; set; }
            public float DisappearLerp { get; set; }
            public Waypoint()
            {

            }
        }

        public void DropWaypoint()
        {
            //create a new waypoint if we're not too close to the last one
            if (_waypoints.Count == 0 || (_waypoints.Last().Position - CurrentPosition).magnitude > 5f)
            {
                _waypoints.Add(new Waypoint()
                {
                    Position = CurrentPosition,
                    DisappearLerp = 0f
                });
            }
        }

        /// <summary>
        /// Runs in two passes. The first pass removes waypoints farther from the block than the
        /// harpoon and moves the rest. The second pass removes the waypoints whose DisappearLerp
        /// has reached 1.
        /// </summary>
        public void UpdateWaypoints()
        {
            int count = _waypoints.Count;
            var harpoonVector = CurrentPosition - CableConnection.GameWorldPosition;
            float harpoonDistance = harpoonVector.magnitude;
            Vector3 harpoonNormVector = harpoonVector.normalized;

            for (int i = 0; i < count; i++)
            {
                var thisWayVector = _waypoints[i].Position - CableConnection.GameWorldPosition;
                float thisWayDistance = thisWayVector.magnitude;
                var thisWayNormVector = thisWayVector / thisWayDistance;
                float dot = Vector3.Dot(thisWayNormVector, harpoonNormVector);

                //remove waypoints if they're greater than the harpoon distance
                if (thisWayDistance > harpoonDistance)
                {
                    _waypoints.RemoveAt(i);
                    i--;
                    count--;
                }
                else
                {
                    // An attached harpoon moves its waypoints ten times faster: 0.1 per update
                    // instead of 0.01.
                    float lerpDelta = _attachedAndReadyToUse ? 0.1f : 0.01f;
                    //if we're pretty far aligned then lerp the waypoint in
                    if (dot > 0.5f && _waypoints[i].DisappearLerp == 0f)
                    {
                        // This is the waypoint's projection onto the block-to-harpoon line: dot
                        // times its distance, measured along the harpoon direction.
                        Vector3 newPosVector = CableConnection.GameWorldPosition + harpoonNormVector * dot * thisWayDistance;
                        _waypoints[i].Position = Vector3.Lerp(_waypoints[i].Position, newPosVector, lerpDelta);
                        _waypoints[i].DisappearLerp += lerpDelta;
                    }
                    else
                    {
                        //if not aligned then lerp the way point back to the harpoon (and eventually destroy it)
                        _waypoints[i].DisappearLerp += lerpDelta;
                        // The blend factor grows on every update, so the waypoint reaches the
                        // block after about 10 updates at 0.1, or about 100 at 0.01.
                        _waypoints[i].Position = Vector3.Lerp(_waypoints[i].Position, CableConnection.GameWorldPosition, _waypoints[i].DisappearLerp);
                    }
                }
            }
            //remove any waypoint who has been lerped in
            for (int i = 0; i < count; i++)
            {
                // count was already reduced by the first pass, so it still matches the list length
                // here.
                if (_waypoints[i].DisappearLerp >= 1f)
                {
                    _waypoints.RemoveAt(i);
                    i--;
                    count--;
                }
            } 
        }
    }
}
