/*
 * Reflects build positions and rotations across a mirror plane and packs the mirror settings into
 * two ints for storage. The plane picks one axis (x for forwardup, z for rightup, y for
 * forwardright), and pos gives where the plane crosses that axis. MirrorExtensions mirrors
 * rotations and items, and MirrorInfo mirrors positions. Serialize and the private two-int
 * constructor behind Deserialize must keep the same bit layout for a round trip to work.
 */
using SeltaVel.Core.Maths;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Avatar.Build.Marker;
using SeltaVel.Modding.Types;
using JetBrains.Annotations;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Build {
    public static class MirrorExtensions
    {
        /// <summary>
        /// Turns the rotation into its forward and up axes and negates the same component in both,
        /// so the pair is reflected through the plane. LookRotation then rebuilds a rotation from
        /// the pair. A plane of none, or any other value, leaves result at identity instead of
        /// returning the input.
        /// </summary>
        [Pure]
        public static Quaternion MirrorRotation(this MirrorPlane plane, Quaternion localRotation)
        {
            var forward = localRotation * Vector3.forward;
            var up = localRotation * Vector3.up;
            var result = Quaternion.identity;
            if (plane == MirrorPlane.forwardup)
            {
                forward.x *= -1f;
                up.x *= -1f;
                result = QuaternionSafe.LookRotation(forward, up);
            }
            else if (plane == MirrorPlane.rightup)
            {
                forward.z *= -1f;
                up.z *= -1f;
                result = QuaternionSafe.LookRotation(forward, up);
            }
            else if (plane == MirrorPlane.forwardright)
            {
                forward.y *= -1f;
                up.y *= -1f;
                result = QuaternionSafe.LookRotation(forward, up);
            }

            return result;
        }

        /// <summary>
        /// Leaves the choice of mirrored counterpart to the item itself.
        /// </summary>
        [Pure]
        public static ItemDefinition MirrorItem(this MirrorPlane plane, ItemDefinition original)
        {
            return original.GetMirroredItem(plane);
        }
    }

    public struct MirrorInfo
    {
        public MirrorInfo(MirrorMode mode, MirrorPlane plane, Vector3 pos)
        {
            this.mode = mode;
            this.plane = plane;
            this.pos = pos;
        }

        /// <summary>
        /// Reflects lp about the plane through pos by subtracting twice its distance along the
        /// plane's axis. Example for forwardup with pos.x = 2 and lp.x = 5: the offset is 3, so x
        /// becomes 5 - 6 = -1. Other axes are unchanged, and for none lp comes back as is.
        /// </summary>
        [Pure]
        public Vector3 MirrorPos(Vector3 lp)
        {
            switch (plane)
            {
                case MirrorPlane.forwardup:
                {
                    var offsetFromPlane = lp.x - pos.x;
                    return lp - new Vector3(2f * offsetFromPlane, 0f, 0f);
                }
                case MirrorPlane.rightup:
                {
                    var offsetFromPlane = lp.z - pos.z;
                    return lp - new Vector3(0f, 0f, 2f * offsetFromPlane);
                }
                case MirrorPlane.forwardright:
                {
                    var offsetFromPlane = lp.y - pos.y;
                    return lp - new Vector3(0f, 2f * offsetFromPlane, 0f);
                }
            }

            return lp;
        }

        /// <summary>
        /// Works in doubled units so a plane at a half-integer still gives whole-number cells.
        /// Example with pos.x = 1.5 and lp.x = 4: doubledOffset = 8 - 3 = 5, so x becomes -1, the
        /// cell 2.5 on the other side.
        /// </summary>
        [Pure]
        public Vector3i MirrorPos(Vector3i lp)
        {
            int doubledOffset;
            switch (plane)
            {
                case MirrorPlane.forwardup:
                    doubledOffset = 2 * lp.x - Mathf.RoundToInt(2f * pos.x);
                    return lp - new Vector3i(doubledOffset, 0, 0);
                case MirrorPlane.rightup:
                    doubledOffset = 2 * lp.z - Mathf.RoundToInt(2f * pos.z);
                    return lp - new Vector3i(0, 0, doubledOffset);
                case MirrorPlane.forwardright:
                    doubledOffset = 2 * lp.y - Mathf.RoundToInt(2f * pos.y);
                    return lp - new Vector3i(0, doubledOffset, 0);
                default:
                    return lp;
            }
        }

        /// <summary>
        /// Each coordinate is stored in 16 bits as round(2 * value) + 32767, so positions keep
        /// half-unit steps. Encodable values run from -16383.5 to 16384, and anything outside wraps
        /// through the mask. Mode and plane get 8 bits each, so their enum values must stay below
        /// 256.
        /// </summary>
        private const int dimLength = 16;
        private const int dimMask = 65535;
        private const int dimOffset = 32767;
        private const int enumLength = 8;
        private const int enumMask = 255;
        public MirrorMode mode;
        public MirrorPlane plane;
        public Vector3 pos;

        /// <summary>
        /// Both a mode other than off and a real plane are needed, so a set plane with mode off
        /// still counts as off.
        /// </summary>
        public bool On => mode != MirrorMode.off && plane != MirrorPlane.none;

        /// <summary>
        /// Undoes Serialize. a carries x in its high 16 bits and y in its low 16 bits. b carries
        /// mode in bits 0–7, plane in bits 8–15 and z above them. The masks drop any sign extension
        /// from the right shifts.
        /// </summary>
        private MirrorInfo(int a, int b)
        {
            this.pos.y = (float)((a & dimMask) - dimOffset) / 2f;
            a >>= dimLength;
            this.pos.x = (float)((a & dimMask) - dimOffset) / 2f;
            this.mode = (MirrorMode)(b & enumMask);
            b >>= enumLength;
            this.plane = (MirrorPlane)(b & enumMask);
            b >>= enumLength;
            this.pos.z = (float)((b & dimMask) - dimOffset) / 2f;
        }

        /// <summary>
        /// Example: pos = (3.5, 0, -1) gives x field 7 + 32767 = 32774, y field 32767 and z field
        /// 32765. The plane and mode ints are ORed in without a mask, so values above 255 would
        /// spill into the neighbouring fields.
        /// </summary>
        [Pure]
        public int[] Serialize()
        {
            var xyWord = 0;
            var zPlaneModeWord = 0;
            xyWord |= (Mathf.RoundToInt(this.pos.x * 2f) + dimOffset & dimMask);
            xyWord <<= dimLength;
            xyWord |= (Mathf.RoundToInt(this.pos.y * 2f) + dimOffset & dimMask);
            zPlaneModeWord |= (Mathf.RoundToInt(this.pos.z * 2f) + dimOffset & dimMask);
            zPlaneModeWord <<= enumLength;
            zPlaneModeWord |= (int)this.plane;
            zPlaneModeWord <<= enumLength;
            zPlaneModeWord |= (int)this.mode;
            return new int[] { xyWord, zPlaneModeWord };
        }

        public static MirrorInfo Deserialize(int a, int b)
        {
            return new MirrorInfo(a, b);
        }

        /// <summary>
        /// ab must hold at least two elements, in the order Serialize returns.
        /// </summary>
        public static MirrorInfo Deserialize(int[] ab)
        {
            return new MirrorInfo(ab[0], ab[1]);
        }
        
        /// <summary>
        /// Mode off with plane none, so On is false.
        /// </summary>
        public static readonly MirrorInfo none =
            new MirrorInfo(MirrorMode.off, MirrorPlane.none, Vector3.zero);
    } //End of struct MirrorInfo
} //End of namespace
