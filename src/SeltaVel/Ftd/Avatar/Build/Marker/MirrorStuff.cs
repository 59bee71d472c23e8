/*
 * Manages the build mirror plane. It holds the plane's mode, its axis and its position in
 * construct-local space, and it reflects local positions across the plane. ChangeMirrorMode cycles
 * off, edge, centre and back to off, taking the plane from the marker's facing and the position
 * from the marker. SetMirrorCentral toggles a mirror through the origin. Update must run each
 * frame while the mirror is on to place the mirror Transform and resize its particle effect around
 * the construct. Info packs the mode, plane and position for use by commands.
 */
using System;

using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Build.Marker
{
    public class MirrorStuff
    {
        private readonly Transform _mirror;
        private readonly ParticleSystem _mirrorPs;
        private readonly BuildMarker _marker;
        private Vector3 _mirrorLocalPosition;
        private Quaternion _mirrorLocalRotation;
        /// <summary>
        /// Read live from the marker's transform, so it always reflects where the marker is now.
        /// </summary>
        private Vector3 _markerLocalPosition => _marker.transform.localPosition;

        public MirrorInfo Info => new MirrorInfo(MirrorMode, MirrorPlane, this._mirrorLocalPosition);

        public MirrorMode MirrorMode = MirrorMode.off;
        public MirrorPlane MirrorPlane = MirrorPlane.forwardup;

        public MirrorStuff(BuildMarker marker, Transform mirror)
        {
            this._mirror = mirror;
            this._marker = marker;
            // The mirror Transform must have a child named "mirror" that carries a ParticleSystem.
            this._mirrorPs = mirror.Find("mirror").GetComponent<ParticleSystem>();
        }

        public void TurnMirrorOff()
        {
            MirrorMode = MirrorMode.off;
            this._mirror.gameObject.SetActive(false);
        }

        /// <summary>
        /// From off, this places an edge mirror on the forward-up plane through the local origin.
        /// From any other mode it turns the mirror off.
        /// </summary>
        public void SetMirrorCentral()
        {
            if (MirrorMode == MirrorMode.off)
            {
                _mirror.gameObject.SetActive(true);
                MirrorMode = MirrorMode.edge;
                _mirrorLocalPosition = Vector3.zero;
                MirrorPlane = MirrorPlane.forwardup;
                _mirrorLocalRotation = Quaternion.LookRotation(Vector3.forward, Vector3.up);

            }
            else
            {
                TurnMirrorOff();
            }
        }

        /// <summary>
        /// The first call puts an edge mirror at the marker. A second call with the marker unmoved
        /// and unturned shifts the mirror half a block into centre mode. Any later call turns it
        /// off. If the marker has moved while in edge mode, the edge mirror moves to it instead.
        /// </summary>
        public void ChangeMirrorMode(Quaternion lookRotation)
        {
            GetMirrorPlane(lookRotation, out MirrorPlane plane, out Quaternion localRotation);

            if (MirrorMode == MirrorMode.off)
            {
                _mirror.gameObject.SetActive(true);
                MirrorMode = MirrorMode.edge;
                _mirrorLocalPosition = _markerLocalPosition;
                MirrorPlane = plane;
                _mirrorLocalRotation = localRotation;
            }
            else if (MirrorMode == MirrorMode.edge)
            {
                // Unity's Vector3 and Quaternion == are approximate comparisons, so tiny float
                // drift still counts as unmoved.
                if (_markerLocalPosition == _mirrorLocalPosition && localRotation == _mirrorLocalRotation)
                {
                    MirrorMode = MirrorMode.centre;

                    if (MirrorPlane == MirrorPlane.forwardup)
                        _mirrorLocalPosition += Vector3.right * 0.5f;
                    else if (MirrorPlane == MirrorPlane.rightup)
                        _mirrorLocalPosition += Vector3.forward * 0.5f;
                    else if (MirrorPlane == MirrorPlane.forwardright)
                        _mirrorLocalPosition += Vector3.up * 0.5f;
                }
                else
                {
                    _mirrorLocalPosition = _markerLocalPosition;
                    MirrorPlane = plane;
                    _mirrorLocalRotation = localRotation;
                }

                _mirror.gameObject.SetActive(true);
            }
            else if (MirrorMode == MirrorMode.centre)
            {
                TurnMirrorOff();
            }
        }

        /// <summary>
        /// Checks the facing's z, then x, then y component against 0.01 and uses the first that
        /// exceeds it. The chosen plane contains the facing direction. Facing (1,0,0) gives
        /// right-up, which reflects along z. It returns false with forward-right and identity only
        /// when no component passes.
        /// </summary>
        public bool GetMirrorPlane(Quaternion localFacingRot, out MirrorPlane plane, out Quaternion localRotation)
        {
            Vector3 f = localFacingRot * Vector3.forward;
            float tolerance = 0.01f;

            if (Math.Abs(f.z) > tolerance)
            {
                plane = MirrorPlane.forwardup;
                localRotation = Quaternion.LookRotation(Vector3.forward, Vector3.up);
                return true;
            }

            if (Math.Abs(f.x) > tolerance)
            {
                plane = MirrorPlane.rightup;
                localRotation = Quaternion.LookRotation(Vector3.right, Vector3.up);
                return true;
            }

            if (Math.Abs(f.y) > tolerance)
            {
                plane = MirrorPlane.forwardright;
                localRotation = Quaternion.LookRotation(Vector3.forward, Vector3.right);
                return true;
            }

            plane = MirrorPlane.forwardright;
            localRotation = Quaternion.identity;
            return false;
        }

        public Vector3 GetMirrorLocalPosition()
        {
            return _mirrorLocalPosition;
        }

        public Vector3 GetMirroredLocalPos()
        {
            return GetMirroredLocalPos(_markerLocalPosition);
        }

        /// <summary>
        /// Reflects only the coordinate along the plane's normal: p' = p - 2(p - m). For example,
        /// forward-up with the mirror at x=2 maps x=5 to -1.
        /// </summary>
        public Vector3 GetMirroredLocalPos(Vector3 lp)
        {
            if (MirrorPlane == MirrorPlane.forwardup)
            {
                var x = lp.x - _mirrorLocalPosition.x;
                return lp - new Vector3(2 * x, 0, 0);
            }

            if (MirrorPlane == MirrorPlane.rightup)
            {
                var x = lp.z - _mirrorLocalPosition.z;
                return lp - new Vector3(0, 0, 2 * x);
            }

            if (MirrorPlane == MirrorPlane.forwardright)
            {
                var x = lp.y - _mirrorLocalPosition.y;
                return lp - new Vector3(0, 2 * x, 0);
            }

            // Any other plane value leaves the position unchanged.
            return lp;
        }

        public void SetScale(Vector3 newScale)
        {
            _mirror.localScale = newScale;
        }

        public void Update(AllConstruct construct)
        {
            if (MirrorMode != MirrorMode.off)
            {
                // The stored position is construct-local and is converted through the construct's
                // transform each frame, so the mirror follows the construct as it moves.
                _mirror.position = construct.GameObject.myTransform.TransformPoint(_mirrorLocalPosition);
                _mirror.localRotation = _mirrorLocalRotation;

                SetMirrorPSSize(construct);
            }
        }

        /// <summary>
        /// Centres the particle effect on the mirror plane opposite the middle of the construct's
        /// used space. It scales the effect to that space plus 4 blocks of padding and emits 5
        /// particles per unit of area. Used size (6,4,8) on forward-up becomes (10,8,12), giving
        /// scale (1, 1.0, 1.4), area 96 and a rate of 480.
        /// </summary>
        public void SetMirrorPSSize(AllConstruct construct)
        {
            var cm = construct.AllBasics.GetCentreOfUsedSpace();
            var s = new Vector3();
            var size = construct.AllBasics.GetSizeOfUsedSpace() + new Vector3(4, 4, 4);
            float area = 0;

            if (MirrorPlane == MirrorPlane.forwardup)
            {
                // Drops the used-space centre's coordinate along the normal and replaces it with
                // the mirror's, so the effect sits on the plane but stays centred in the other two
                // axes.
                cm.x = 0;
                s = cm;
                s.x += _mirrorLocalPosition.x;
                _mirrorPs.transform.position = construct.GameObject.myTransform.TransformPoint(s);
                _mirrorPs.transform.localScale = new Vector3(1, (size.y + 2) / 10f, (size.z + 2) / 10);
                area = size.y * size.z;
            }

            if (MirrorPlane == MirrorPlane.rightup)
            {
                cm.z = 0;
                s = cm;
                s.z += _mirrorLocalPosition.z;
                _mirrorPs.transform.position = construct.GameObject.myTransform.TransformPoint(s);
                _mirrorPs.transform.localScale = new Vector3(1, (size.y + 2) / 10f, (size.x + 2) / 10);
                area = size.y * size.x;
            }

            if (MirrorPlane == MirrorPlane.forwardright)
            {
                cm.y = 0;
                s = cm;
                s.y += _mirrorLocalPosition.y;
                _mirrorPs.transform.position = construct.GameObject.myTransform.TransformPoint(s);
                _mirrorPs.transform.localScale = new Vector3(1, (size.x + 2) / 10f, (size.z + 2) / 10);
                area = size.x * size.z;
            }

            var e = _mirrorPs.emission;
            e.rateOverTime = 500 * area / 100f;
        }
    }
}
