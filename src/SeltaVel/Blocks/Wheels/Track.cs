/*
 * Builds and animates a closed belt mesh wrapped around a set of wheels on a construct. Wheels are
 * added with offsets chosen by radius, then Update finds a center, orders the wheels by angle
 * around it, links them in a ring and lets each TrackWheel compute the straight run from its
 * previous contacting wheel, marking wheels inside the loop as skipped. UpdateMesh then walks the
 * ring from the start wheel, emitting a cross-section at each run end and along each wheel arc,
 * and joins these into top, bottom and side strips with scrolling v coordinates. Update must run
 * before UpdateMesh so positions, normals and skip flags are current.
 */
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core.AssetReadWrite.Obj;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Constructs.Modules.All.Carrying;
using SeltaVel.Modding;
using SeltaVel.Modding.Types;
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ftd.Constructs;

namespace SeltaVel.Blocks.Wheels
{
    public class Track : IAlive
    {
        public long Id;

        /// <summary>
        /// Material GUIDs offered for tracks; WheelSetupData takes the first as its default.
        /// </summary>
        public static List<Guid> PotentialTrackGuids = new List<Guid>
        {
            new Guid("aa5711ca-fe2d-4f91-bd2b-a6fd813b4a42"),
            new Guid("f0332c1e-0dd2-432a-85dc-ea3ef4ef82dc"),
        };

        private GameObject _meshObject;
        private SafeMeshProcedural _mesh;
        private List<Vector3> _vertices;
        private List<Vector3> _normals;
        private List<int> _triangles;
        private List<Vector2> _uvs;
        /// <summary>
        /// The four face lists hold two vertices per cross-section, while _topAndBottomNormals and
        /// _uvOffsets hold one entry per cross-section; the strip code relies on those counts
        /// matching.
        /// </summary>
        private List<Vector3> _topVertices;
        private List<Vector3> _bottomVertices;
        private List<Vector3> _topAndBottomNormals;
        private List<Vector3> _leftVertices;
        private List<Vector3> _rightVertices;
        private List<float> _uvOffsets;
        /// <summary>
        /// Axes of the first added wheel's local rotation; sorting, normals and arcs are all
        /// computed in this frame.
        /// </summary>
        private Vector3 _right, _up, _forward;

        public List<TrackWheel> Wheels;
        public WheelRotationAndPosition Key;

        private MeshRenderer _meshRenderer;

        private Vector3 _averagePosition;
        /// <summary>
        /// A track needs at least two wheels; below that Update does nothing and UpdateMesh empties
        /// the mesh.
        /// </summary>
        public bool IsAlive => Wheels.Count >= 2 && IsNotDeleted;
        public string Name => "";
        public bool IsNotDeleted => !IsDeleted;
        public bool IsDeleted { get; set; } = false;

        /// <summary>
        /// Belt thickness: the inner face sits _trackVOffset from a wheel center and the outer face
        /// this much further out.
        /// </summary>
        private float _trackThickness = 0.25f;
        /// <summary>
        /// Index in the sorted Wheels of the wheel the belt starts from, chosen by SortWheels.
        /// </summary>
        private int _startIndex = 0;
        /// <summary>
        /// Accumulated texture scroll along v, grown by UpdateUvOffset and wrapped into one lap by
        /// UpdateMesh.
        /// </summary>
        private float _uvOffset;

        /// <summary>
        /// One wheel's place in the belt ring: its neighbours after sorting, and the points where
        /// the incoming (Start) and outgoing (End) straight runs meet it, at mid-thickness with
        /// their outward normals.
        /// </summary>
        public class TrackWheel
        {
            public float PositionAngle;

            public TrackWheel PreviousWheel;
            public TrackWheel NextWheel;
            public IWheel OurWheel;

            public Vector3 PositionStart, PositionEnd;
            public Vector3 NormalStart, NormalEnd;
            public Vector3 TrackWidth { get; }
            /// <summary>
            /// Set when the belt passes this wheel without touching it; skipped wheels get no run
            /// or arc. Cleared each frame by SortWheels.
            /// </summary>
            public bool Skip;
            /// <summary>
            /// Distance from the wheel center to the belt's inner face.
            /// </summary>
            public float _trackVOffset;
            private float _trackThickness;
            private Vector3 _right;
            /// <summary>
            /// Lateral offset from the wheel plane to the belt's left edge; TrackWidth spans from
            /// there to the right edge.
            /// </summary>
            public Vector3 TrackHOffset;

            public TrackWheel(IWheel wheel, float trackVOffset, float trackThickness, Vector3 sidewaysVector, Vector3 trackHOffset, Vector3 trackWidth)
            {
                _trackVOffset = trackVOffset;
                _trackThickness = trackThickness;
                _right = sidewaysVector;
                TrackHOffset = trackHOffset;
                TrackWidth = trackWidth;
                OurWheel = wheel;
            }

            /// <summary>
            /// Computes the straight run arriving here from the nearest earlier wheel that is not
            /// skipped, writing that wheel's End and this wheel's Start. If the run would bend the
            /// belt inward at that earlier wheel, it is skipped and the search repeats one wheel
            /// further back, much like dropping a point that is off a convex hull.
            /// </summary>
            public void Update(int nbWheelsTotal)
            {
                while (true)
                {
                    int count = 0;
                    TrackWheel previousWheel = PreviousWheel;
                    // If the walk back takes more steps than there are wheels, every other wheel
                    // is skipped and nothing is written.
                    while (previousWheel.Skip)
                    {
                        if (count > nbWheelsTotal + 1)
                        {
                            return;
                        }
                        count++;
                        previousWheel = previousWheel.PreviousWheel;
                    }

                    Vector3 currentOffset = previousWheel.OurWheel.LocalWheelPosition + TrackHOffset;
                    Vector3 nextOffset = OurWheel.LocalWheelPosition + TrackHOffset;
                    Vector3 vectorToNext = nextOffset - currentOffset;
                    float tmp = vectorToNext.magnitude;
                    Vector3 directionToNext = vectorToNext.normalized;

                    // The normal is perpendicular to both the track axis and the run, so both ends
                    // of a straight share one outward direction.
                    previousWheel.NormalEnd = Vector3.Cross(_right, directionToNext);
                    NormalStart = previousWheel.NormalEnd;
                    // Points lie at mid-thickness: with _trackVOffset 0.9 and thickness 0.25 they
                    // are 1.025 from the wheel center along the normal.
                    previousWheel.PositionEnd = currentOffset + (_trackVOffset + 0.5f * _trackThickness) * previousWheel.NormalEnd;
                    PositionStart = nextOffset + (_trackVOffset + 0.5f * _trackThickness) * NormalStart;

                    // An earlier wheel whose incoming normal points partly along the new run would
                    // fold the belt inward there. The IsNaN check keeps the start wheel, whose
                    // start normal SortWheels set to NaN, from being skipped.
                    if (!float.IsNaN(previousWheel.NormalStart.x) && Vector3.Dot(previousWheel.NormalStart, directionToNext) > 0)
                    {
                        previousWheel.Skip = true;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            public void ResetSkip()
            {
                Skip = false;
            }
        }

        /// <summary>
        /// Creates an empty track whose mesh object is already attached to the construct; wheels
        /// are added afterwards.
        /// </summary>
        public Track(long id, AllConstruct construct, Guid trackMaterial)
        {
            Id = id;
            Wheels = new List<TrackWheel>();
            CreateMesh(construct, trackMaterial);
        }

        /// <summary>
        /// Builds a track from the given wheels, leaving out turning wheels, and computes its mesh
        /// at once; an empty list leaves the track empty.
        /// </summary>
        public Track(long id, IReadOnlyList<IWheel> wheels, AllConstruct construct, Guid trackMaterial) : this(id, construct, trackMaterial)
        {
            if (wheels.Count == 0) return;

            foreach (IWheel wheel in wheels)
            {
                if (!wheel.IsTurning)
                {
                    AddWheel(wheel);
                }
            }
            Update();
            UpdateMesh();
        }

        /// <summary>
        /// Appends a wheel and points it back at this track; ordering and linking wait for the next
        /// Update. Offsets depend on radius and balloon type: radius 2.0, not balloon, puts the
        /// inner face 1.8 from the center, the left edge at -0.6 along _right and width 1.2, so the
        /// belt spans -0.6 to +0.6.
        /// </summary>
        public void AddWheel(IWheel wheel)
        {
            if (Wheels.Count == 0)
            {
                // figure the rotation of the track by looking at the first wheel inserted
                Quaternion rotation = wheel.LocalRotation;
                _right = rotation * Vector3.right;
                _up = rotation * Vector3.up;
                _forward = rotation * Vector3.forward;
                Key = new WheelRotationAndPosition(wheel);
            }
            float trackHpLeft = -0.5f;
            float trackHpRight = 1.0f;
            float trackV = 0.9f;
            if (wheel.Radius > 2.4f)
            {
                trackV = wheel.Radius - 0.22f;
                if (wheel.IsBalloon)
                {
                    trackHpLeft = -1.0f;
                    trackHpRight = 2.0f;
                }
                else
                {
                    trackHpLeft = -0.75f;
                    trackHpRight = 1.5f;
                }
            }
            else if (wheel.Radius > 1.4f)
            {
                trackV = wheel.Radius - 0.2f;
                if (wheel.IsBalloon)
                {
                    trackHpLeft = -0.85f;
                    trackHpRight = 1.9f;
                }
                else
                {
                    trackHpLeft = -0.6f;
                    trackHpRight = 1.2f;
                }
            }
            else
            {
                if (wheel.IsBalloon)
                {
                    trackHpRight = 1.4f;
                    trackHpLeft = -0.7f;
                }
            }
            Vector3 trackHOffset = trackHpLeft * _right;
            Vector3 trackWidth = trackHpRight * _right;
            TrackWheel trackWheel = new TrackWheel(wheel, trackV, _trackThickness, _right, trackHOffset, trackWidth);
            Wheels.Add(trackWheel);
            wheel.CurrentTrack = this;
            wheel.TrackId = Id;
        }

        /// <summary>
        /// Acts only if the wheel belongs to this track: joins its neighbours to each other, then
        /// drops its entry; with one wheel both neighbours are itself. The track id stays on the
        /// wheel unless removeTrackId is set.
        /// </summary>
        public void RemoveWheel(IWheel wheel, bool removeTrackId)
        {
            if (wheel.CurrentTrack == this)
            {
                wheel.CurrentTrack = null;
                if (removeTrackId) wheel.TrackId = 0;
                for (int i = 0; i < Wheels.Count; i++)
                {
                    TrackWheel w = Wheels[i];
                    if (w.OurWheel == wheel)
                    {
                        int prev = i - 1;
                        if (prev < 0) prev = Wheels.Count - 1;
                        int next = i + 1;
                        if (next >= Wheels.Count) next = 0;
                        Wheels[prev].NextWheel = Wheels[next];
                        Wheels[next].PreviousWheel = Wheels[prev];
                        Wheels.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Orders the wheels by angle around the center, links them into a circular list and picks
        /// the start wheel. Skip flags are reset here, so TrackWheel.Update must run afterwards to
        /// rebuild them.
        /// </summary>
        private void SortWheels()
        {
            foreach (TrackWheel wheel in Wheels)
            {
                wheel.ResetSkip();
                Vector3 positionRelative = wheel.OurWheel.LocalWheelPosition - _averagePosition;
                wheel.PositionAngle = Mathf.Atan2(Vector3.Dot(positionRelative, _up), Vector3.Dot(positionRelative, _forward));
            }
            // Sign of the angle difference, so wheels go by increasing Atan2 angle from -π to π.
            Wheels.Sort((w1, w2) =>
            {
                float r = w1.PositionAngle - w2.PositionAngle;
                return r == 0 ? 0 : (r > 0 ? 1 : -1);
            });
            for (int i = 0; i < Wheels.Count; i++)
            {
                var current = Wheels[i];
                var next = Wheels[(i + 1) % Wheels.Count];
                current.NextWheel = next;
                next.PreviousWheel = current;
            }
            // With two wheels the first one starts, and its NaN start normal keeps it from being
            // skipped.
            if (Wheels.Count <= 2)
            {
                Wheels[0].NormalStart = new Vector3(float.NaN, float.NaN, float.NaN);
                _startIndex = 0;
            }
            else
            {
                // With three or more, the wheel farthest from the center starts, since the
                // farthest point from any point cannot lie inside the loop. Each wheel that
                // becomes the running maximum gets a NaN start normal, which TrackWheel.Update
                // overwrites later in the pass.
                float maxSqrDist = float.NegativeInfinity;
                for (int i = 0; i < Wheels.Count; i++)
                {
                    TrackWheel current = Wheels[i];
                    float sqrDist = (current.OurWheel.LocalWheelPosition - _averagePosition).sqrMagnitude;
                    if (sqrDist > maxSqrDist)
                    {
                        maxSqrDist = sqrDist;
                        _startIndex = i;
                        current.NormalStart = new Vector3(float.NaN, float.NaN, float.NaN);
                    }
                }
            }
        }

        /// <summary>
        /// Places the mesh object at the construct's pose and registers it as a carried object at
        /// zero local offset so it moves with the construct; the vertex lists are allocated here
        /// once and reused by UpdateMesh.
        /// </summary>
        private void CreateMesh(AllConstruct construct, Guid trackMaterial)
        {
            _meshObject = new GameObject("Track mesh object");
            _meshObject.transform.position = construct.SafePosition;
            _meshObject.transform.rotation = construct.SafeRotation;
            CarriedObjectReference carriedObjectState = new CarriedObjectReference((IAlive)this, _meshObject, Vector3.zero, Quaternion.identity, LevelOfDetail.Helpers);
            construct.CarriedObjects.AddObject<CarriedObjectReference>(carriedObjectState);
            carriedObjectState.SetLocalPosition(Vector3.zero);
            _meshRenderer = _meshObject.AddComponent<MeshRenderer>();
            MeshFilter meshFilter = _meshObject.AddComponent<MeshFilter>();
            _mesh = new SafeMeshProcedural();
            _vertices = new List<Vector3>();
            _normals = new List<Vector3>();
            _uvs = new List<Vector2>();
            _triangles = new List<int>();
            _topVertices = new List<Vector3>();
            _bottomVertices = new List<Vector3>();
            _leftVertices = new List<Vector3>();
            _rightVertices = new List<Vector3>();
            _uvOffsets = new List<float>();
            _topAndBottomNormals = new List<Vector3>();
            meshFilter.mesh = _mesh.GetMesh();
            SetMaterial(trackMaterial);
        }

        /// <summary>
        /// If the GUID is not among the configured materials, the renderer is left unchanged.
        /// </summary>
        public void SetMaterial(Guid trackMaterial)
        {
            if (Configured.i.Materials.Find(trackMaterial, out MaterialDefinition material))
            {
                _meshRenderer.material = material.Material;
                _meshRenderer.enabled = true;
            }
        }

        /// <summary>
        /// Rebuilds the whole mesh from the current ring. From _startIndex, each contacting wheel
        /// adds one cross-section at the far end of its outgoing straight, then cross-sections
        /// around the next contacting wheel's arc; the strips later join consecutive cross-sections
        /// into quads.
        /// </summary>
        public void UpdateMesh()
        {
            _vertices.Clear();
            _normals.Clear();
            _uvs.Clear();
            _triangles.Clear();
            _topVertices.Clear();
            _bottomVertices.Clear();
            _rightVertices.Clear();
            _leftVertices.Clear();
            _topAndBottomNormals.Clear();
            _uvOffsets.Clear();
            float totalLength = 0;

            // A dead track applies empty lists, clearing the visible mesh, and resets the scroll.
            if (!IsAlive)
            {
                _uvOffset = 0;
                _mesh.Apply(_vertices, _normals, _triangles, _uvs);
                return;
            }

            for (int i = 0; i < Wheels.Count; i++)
            {
                TrackWheel wheel = Wheels[(_startIndex + i) % Wheels.Count];

                if (wheel.Skip) continue;

                TrackWheel nextWheel = wheel.NextWheel;
                while (nextWheel.Skip)
                {
                    nextWheel = nextWheel.NextWheel;
                }

                Vector3 positionStart = wheel.PositionEnd;
                Vector3 positionEnd = nextWheel.PositionStart;
                Vector3 markerNormal = wheel.NormalEnd;
                // Half-thickness along the normal: adding it gives the outer (top) face,
                // subtracting it the inner (bottom) face.
                Vector3 TtoL = 0.5f * _trackThickness * markerNormal;
                Vector3 start = positionEnd + TtoL;

                // Bottom and left take their vertex pair in reverse order relative to top and
                // right, which flips the triangle winding for faces looking the other way.
                _topVertices.Add(start);
                _topVertices.Add(start + nextWheel.TrackWidth);
                Vector3 startBottom = positionEnd - TtoL;
                _bottomVertices.Add(startBottom + nextWheel.TrackWidth);
                _bottomVertices.Add(startBottom);
                _topAndBottomNormals.Add(markerNormal);
                _leftVertices.Add(startBottom);
                _leftVertices.Add(start);
                _rightVertices.Add(start + nextWheel.TrackWidth);
                _rightVertices.Add(startBottom + nextWheel.TrackWidth);

                // v grows with distance along the belt, here the straight between mid-thickness
                // points.
                totalLength += Vector3.Distance(positionStart, positionEnd);
                _uvOffsets.Add(totalLength);
                // Turn around the next wheel from its incoming to its outgoing normal about
                // -_right; a turn of zero or less adds no arc.
                float signedAngle = Vector3.SignedAngle(nextWheel.NormalStart, nextWheel.NormalEnd, -_right);
                if (signedAngle > 0)
                {
                    const float minRoundnessAngle = 14f;
                    // Steps never exceed 14 degrees: 90 degrees gives floor(6.43)+1 = 7 steps of
                    // about 12.86 degrees.
                    int steps = Mathf.RoundToInt(Mathf.Floor(signedAngle / minRoundnessAngle) + 1);
                    float theta = signedAngle / steps;
                    Quaternion quaternion = Quaternion.AngleAxis(theta, -_right);
                    // Pivot is the wheel center shifted by the current wheel's lateral offset,
                    // matching the base of the cross-section.
                    Vector3 innerOffset = nextWheel.OurWheel.LocalWheelPosition + wheel.TrackHOffset;

                    // v advance per step is the arc length at the outer face, with radius taken
                    // from the pivot to the top vertex.
                    float arcLength = theta * Mathf.Deg2Rad * Vector3.Distance(innerOffset, start);

                    for (int j = 0; j < steps; j++)
                    {
                        // Rotating the inner vertex and normal together keeps the cross-section
                        // rigid; the outer vertex is rebuilt a full thickness out.
                        startBottom = innerOffset + quaternion * (startBottom - innerOffset);
                        markerNormal = quaternion * markerNormal;
                        start = startBottom + _trackThickness * markerNormal;

                        _topVertices.Add(start);
                        _topVertices.Add(start + nextWheel.TrackWidth);
                        _bottomVertices.Add(startBottom + nextWheel.TrackWidth);
                        _bottomVertices.Add(startBottom);
                        _topAndBottomNormals.Add(markerNormal);
                        _leftVertices.Add(startBottom);
                        _leftVertices.Add(start);
                        _rightVertices.Add(start + nextWheel.TrackWidth);
                        _rightVertices.Add(startBottom + nextWheel.TrackWidth);

                        totalLength += arcLength;
                        _uvOffsets.Add(totalLength);
                    }
                }
            }

            // With no cross-sections there is nothing to close or draw.
            if (_uvOffsets.Count == 0) return;
            // v for the closing cross-section continues past the full length instead of jumping
            // back to the first value.
            _uvOffsets.Add(totalLength + _uvOffsets[0]);
            // Scales v so one lap covers a whole number of texture repeats and the seam matches:
            // length 7.4 rounds to 7, scale about 0.946; laps under 0.5 are stretched to one
            // repeat.
            float uvScale = Mathf.Max(1, Mathf.Round(totalLength)) / totalLength;
            // Wraps the scroll into one lap so it stays bounded.
            _uvOffset %= totalLength * uvScale;
            for (int i = 0; i < _uvOffsets.Count; i++)
            {
                _uvOffsets[i] = _uvOffset + _uvOffsets[i] * uvScale;
            }

            // Repeats the first cross-section at the end so the last quad of each strip reaches it
            // with its own v value.
            _topVertices.Add(_topVertices[0]);
            _topVertices.Add(_topVertices[1]);
            _bottomVertices.Add(_bottomVertices[0]);
            _bottomVertices.Add(_bottomVertices[1]);
            _leftVertices.Add(_leftVertices[0]);
            _leftVertices.Add(_leftVertices[1]);
            _rightVertices.Add(_rightVertices[0]);
            _rightVertices.Add(_rightVertices[1]);
            _topAndBottomNormals.Add(_topAndBottomNormals[0]);

            // Top and bottom use the per-cross-section normals, bottom flipped inward; the sides
            // use the track axis, left flipped.
            DrawTriangleStrip(_topVertices, _topAndBottomNormals);
            DrawTriangleStrip(_bottomVertices, _topAndBottomNormals, true);
            DrawTriangleStrip(_leftVertices, _right, true);
            DrawTriangleStrip(_rightVertices, _right);

            _mesh.Apply(_vertices, _normals, _triangles, _uvs);
        }

        /// <summary>
        /// Turns vertex pairs into a closed quad strip: pair i links to pair i+1, whose vertex
        /// index is known in advance because pairs are appended in order from baseVerticesIndex.
        /// The last pair links back to the first; since it repeats the first, that quad has no
        /// area. Needs one normal and one _uvOffsets entry per pair.
        /// </summary>
        private void DrawTriangleStrip(List<Vector3> vertices, List<Vector3> normals, bool invertNormal = false)
        {
            int baseVerticesIndex = _vertices.Count;
            int numberOfDoubleVertices = vertices.Count / 2;
            if (invertNormal)
            {
                for (int i = 0; i < numberOfDoubleVertices; i++)
                {
                    int nextIndex = (i + 1) % numberOfDoubleVertices;
                    AddTriangles(vertices[2 * i], vertices[2 * i + 1], -normals[i], baseVerticesIndex + nextIndex * 2, _uvOffsets[i]);
                }
            }
            else
            {
                for (int i = 0; i < numberOfDoubleVertices; i++)
                {
                    int nextIndex = (i + 1) % numberOfDoubleVertices;
                    AddTriangles(vertices[2 * i], vertices[2 * i + 1], normals[i], baseVerticesIndex + nextIndex * 2, _uvOffsets[i]);
                }
            }
        }

        /// <summary>
        /// Same strip with a single normal for every vertex, for the flat sides.
        /// </summary>
        private void DrawTriangleStrip(List<Vector3> vertices, Vector3 normal, bool invertNormal = false)
        {
            int baseVerticesIndex = _vertices.Count;
            int numberOfDoubleVertices = vertices.Count / 2;
            if (invertNormal)
            {
                for (int i = 0; i < numberOfDoubleVertices; i++)
                {
                    int nextIndex = (i + 1) % numberOfDoubleVertices;
                    AddTriangles(vertices[2 * i], vertices[2 * i + 1], -normal, baseVerticesIndex + nextIndex * 2, _uvOffsets[i]);
                }
            }
            else
            {
                for (int i = 0; i < numberOfDoubleVertices; i++)
                {
                    int nextIndex = (i + 1) % numberOfDoubleVertices;
                    AddTriangles(vertices[2 * i], vertices[2 * i + 1], normal, baseVerticesIndex + nextIndex * 2, _uvOffsets[i]);
                }
            }
        }

        /// <summary>
        /// Appends a pair with u 0 and 1 across the belt and v from uvOffset, plus two triangles
        /// joining it to the pair at nextIndex.
        /// </summary>
        private void AddTriangles(Vector3 v1, Vector3 v2, Vector3 normal, int nextIndex, float uvOffset)
        {
            int vertexIndex = _vertices.Count;

            _vertices.Add(v1);
            _vertices.Add(v2);
            _normals.Add(normal);
            _normals.Add(normal);
            _uvs.Add(Vector2.up * uvOffset);
            _uvs.Add(Vector2.up * uvOffset + Vector2.right);

            _triangles.Add(vertexIndex);
            _triangles.Add(vertexIndex + 1);
            _triangles.Add(nextIndex);
            _triangles.Add(vertexIndex + 1);
            _triangles.Add(nextIndex + 1);
            _triangles.Add(nextIndex);
        }

        /// <summary>
        /// Mean of the wheel centers, nudged 0.05 forward and 0.1 up; after the nudge, wheels in a
        /// straight line along forward no longer sit exactly at angle 0 or π. Only Update calls
        /// this, with at least two wheels, so the division is never by zero.
        /// </summary>
        private void UpdateAveragePosition()
        {
            _averagePosition = Vector3.zero;
            foreach (TrackWheel wheel in Wheels)
            {
                _averagePosition += wheel.OurWheel.LocalWheelPosition;
            }
            _averagePosition /= Wheels.Count;
            _averagePosition += 0.05f * _forward + 0.1f * _up;
        }

        private bool IsGrounded()
        {
            foreach (TrackWheel wheel in Wheels)
            {
                if(!wheel.Skip && wheel.OurWheel.IsGrounded)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Advances the scroll by average wheel spin times average inner-face offset times frame
        /// time. When any contacting wheel is grounded, only grounded contacting wheels are
        /// averaged; otherwise all contacting wheels are.
        /// </summary>
        private void UpdateUvOffset()
        {
            float rotationSum = 0f;
            float trackDepthSum = 0f;
            float nbWheels = 0;
            bool trackGrounded = IsGrounded();
            foreach (TrackWheel wheel in Wheels)
            {
                if (wheel.Skip || (trackGrounded && !wheel.OurWheel.IsGrounded)) continue;
                rotationSum += wheel.OurWheel.AngularVelocity;
                trackDepthSum += wheel._trackVOffset;
                nbWheels++;
            }
            if(nbWheels > 0)
            {
                rotationSum /= nbWheels;
                trackDepthSum /= nbWheels;
                _uvOffset += rotationSum * trackDepthSum * GameTimer.Instance.DeltaTimeCache;
            }
        }

        /// <summary>
        /// Wheels are updated starting one after the start wheel, so the start wheel is processed
        /// last and each earlier wheel's start normal is already current when tested.
        /// </summary>
        public void Update()
        {
            if (!IsAlive) return;
            UpdateAveragePosition();
            SortWheels();
            for (int i = 0; i < Wheels.Count; i++)
            {
                TrackWheel wheel = Wheels[(_startIndex + i + 1) % Wheels.Count];
                wheel.Update(Wheels.Count);
            }
            UpdateUvOffset();
        }

        /// <summary>
        /// Marks the track deleted so IsAlive turns false, unlinks every wheel and destroys the
        /// mesh; wheel track ids are cleared only when asked.
        /// </summary>
        public void Destroy(bool removeTrackIdsFromWheels)
        {
            IsDeleted = true;
            foreach (TrackWheel wheel in Wheels)
            {
                wheel.OurWheel.CurrentTrack = null;
                if (removeTrackIdsFromWheels) wheel.OurWheel.TrackId = 0;
                wheel.NextWheel = null;
                wheel.PreviousWheel = null;
            }
            _mesh?.Destroy(0f);
        }
    }
}
