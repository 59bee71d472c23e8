/*
 * Flag helpers for DlcName: a bitwise overlap test and an enumeration of every named value that
 * overlaps a given input.
 */
using System;
using System.Collections.Generic;

namespace SeltaVel.Dlcs
{
    public static class DlcNameHelper
    {
        public static bool HasAFlagNoGarbage(this DlcName value, DlcName flags)
        {
            return (value & flags) != 0;
        }

        public static IEnumerable<DlcName> GetFlags(DlcName input)
        {
            foreach (DlcName value in Enum.GetValues(typeof(DlcName)))
            {
                // A member with value 0 never matches, because ANDing with 0 gives 0.
                if (HasAFlagNoGarbage(input, value))
                {
                    yield return value;
                }
            }
        }
    }
}
