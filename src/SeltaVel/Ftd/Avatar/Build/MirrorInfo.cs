using SeltaVel.Core.Maths;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Avatar.Build.Marker;
using SeltaVel.Modding.Types;
using JetBrains.Annotations;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Build {
    public static class MirrorExtensions
    {
        [Pure]
        public static Quaternion MirrorRotation(this MirrorPlane plane, Quaternion localRotation)
        {
            var value = localRotation * Vector3.forward;
            var value2 = localRotation * Vector3.up;
            var result = Quaternion.identity;
            if (plane == MirrorPlane.forwardup)
            {
                value.x *= -1f;
                value2.x *= -1f;
                result = QuaternionSafe.LookRotation(value, value2);
            }
            else if (plane == MirrorPlane.rightup)
            {
                value.z *= -1f;
                value2.z *= -1f;
                result = QuaternionSafe.LookRotation(value, value2);
            }
            else if (plane == MirrorPlane.forwardright)
            {
                value.y *= -1f;
                value2.y *= -1f;
                result = QuaternionSafe.LookRotation(value, value2);
            }

            return result;
        }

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

        [Pure]
        public Vector3 MirrorPos(Vector3 lp)
        {
            switch (plane)
            {
                case MirrorPlane.forwardup:
                {
                    var num = lp.x - pos.x;
                    return lp - new Vector3(2f * num, 0f, 0f);
                }
                case MirrorPlane.rightup:
                {
                    var num = lp.z - pos.z;
                    return lp - new Vector3(0f, 0f, 2f * num);
                }
                case MirrorPlane.forwardright:
                {
                    var num = lp.y - pos.y;
                    return lp - new Vector3(0f, 2f * num, 0f);
                }
            }

            return lp;
        }

        [Pure]
        public Vector3i MirrorPos(Vector3i lp)
        {
            int num;
            switch (plane)
            {
                case MirrorPlane.forwardup:
                    num = 2 * lp.x - Mathf.RoundToInt(2f * pos.x);
                    return lp - new Vector3i(num, 0, 0);
                case MirrorPlane.rightup:
                    num = 2 * lp.z - Mathf.RoundToInt(2f * pos.z);
                    return lp - new Vector3i(0, 0, num);
                case MirrorPlane.forwardright:
                    num = 2 * lp.y - Mathf.RoundToInt(2f * pos.y);
                    return lp - new Vector3i(0, num, 0);
                default:
                    return lp;
            }
        }

        private const int dimLength = 16;
        private const int dimMask = 65535;
        private const int dimOffset = 32767;
        private const int enumLength = 8;
        private const int enumMask = 255;
        public MirrorMode mode;
        public MirrorPlane plane;
        public Vector3 pos;

        public bool On => mode != MirrorMode.off && plane != MirrorPlane.none;

        /// <summary>
        /// Unpacks Serialize's layout: a holds x high and y low; b holds z above plane above mode.
        /// Positions are stored doubled with an offset of 32767.
        /// </summary>
        private MirrorInfo(int a, int b)
        {
            this.pos.y = (float)((a & 65535) - 32767) / 2f;
            a >>= 16;
            this.pos.x = (float)((a & 65535) - 32767) / 2f;
            this.mode = (MirrorMode)(b & 255);
            b >>= 8;
            this.plane = (MirrorPlane)(b & 255);
            b >>= 8;
            this.pos.z = (float)((b & 65535) - 32767) / 2f;
        }

        [Pure]
        public int[] Serialize()
        {
            var a = 0;
            var a2 = 0;
            a |= (Mathf.RoundToInt(this.pos.x * 2f) + 32767 & 65535);
            a <<= 16;
            a |= (Mathf.RoundToInt(this.pos.y * 2f) + 32767 & 65535);
            a2 |= (Mathf.RoundToInt(this.pos.z * 2f) + 32767 & 65535);
            a2 <<= 8;
            a2 |= (int)this.plane;
            a2 <<= 8;
            a2 |= (int)this.mode;
            return new int[] { a, a2 };
        }

        public static MirrorInfo Deserialize(int a, int b)
        {
            return new MirrorInfo(a, b);
        }

        /// <summary>
        /// Expects at least two elements, as produced by Serialize.
        /// </summary>
        public static MirrorInfo Deserialize(int[] ab)
        {
            return new MirrorInfo(ab[0], ab[1]);
        }
        
        public static readonly MirrorInfo none =
            new MirrorInfo(MirrorMode.off, MirrorPlane.none, Vector3.zero);
    } //End of struct MirrorInfo
} //End of namespace
