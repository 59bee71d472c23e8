/*
 * Extension methods that format Vector3i, Vector3 and Quaternion for log messages as parenthesised
 * components separated by " ; ", e.g. (1 ; 2 ; 3), using default number formatting.
 */
using UnityEngine;

namespace SeltaVel.Ftd.Constructs.Modules.All.StandardExplosion
{
    public static class MiscToolsFtD
    {
        public static string ToLog(this SeltaVel.Core.Types.Vector3i this_)
        { return "(" + this_.x + " ; " + this_.y + " ; " + this_.z + ")"; }

        public static string ToLog(this Vector3 this_)
        { return "(" + this_.x + " ; " + this_.y + " ; " + this_.z + ")"; }

        public static string ToLog(this Quaternion this_)
        { return "(" + this_.x + " ; " + this_.y + " ; " + this_.z + " ; " + this_.w + ")"; }
    }
}
