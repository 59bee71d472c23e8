/*
 * Builds the default ordered list of component types for a missile with a given number of modules.
 * Counts 1, 2, 4, 6, 8, 10 and 12 return fixed hand-set layouts; any other count goes through a
 * formula that puts Control first and Cap last, then splits the middle into Drogue, Engine and
 * Payload bands by thirds. Every call returns a new array, so callers can change it without
 * affecting later results.
 */
using SeltaVel.Ftd.Missiles.Components;

namespace SeltaVel.Ftd.Missiles
{
    public class DefaultMissile
    {
        /// <summary>
        /// Each handled count returns exactly moduleCount entries; array order is the order of the
        /// modules.
        /// </summary>
        public static enumMissileComponentType[] GetDefaultForSize(int moduleCount)
        {
            switch (moduleCount)
            {
                // One- and two-module missiles use Both for every slot instead of separate parts.
                case 1:
                    return new[] { enumMissileComponentType.Both };
                case 2:
                    return new[]
                    {
                        enumMissileComponentType.Both,
                        enumMissileComponentType.Both
                    };
                // The 4, 6 and 8 layouts use Nose, Guidance or Warhead and end without a Cap,
                // while 10, 12 and the formula below all end in a Cap.
                case 4:
                    return new[] {
                        enumMissileComponentType.Control,
                        enumMissileComponentType.Drogue,
                        enumMissileComponentType.Engine,
                        enumMissileComponentType.Nose,
                    };
                case 6:
                    return new[] {
                        enumMissileComponentType.Control,
                        enumMissileComponentType.Drogue,
                        enumMissileComponentType.Engine,
                        enumMissileComponentType.Engine,
                        enumMissileComponentType.Guidance,
                        enumMissileComponentType.Warhead,
                    };
                case 8:
                    return new[] {
                        enumMissileComponentType.Control,
                        enumMissileComponentType.Drogue,
                        enumMissileComponentType.Drogue,
                        enumMissileComponentType.Engine,
                        enumMissileComponentType.Engine,
                        enumMissileComponentType.Guidance,
                        enumMissileComponentType.Guidance,
                        enumMissileComponentType.Warhead,
                    };
                case 10:
                    return new[] {
                        enumMissileComponentType.Control,
                        enumMissileComponentType.Drogue,
                        enumMissileComponentType.Drogue,
                        enumMissileComponentType.Engine,
                        enumMissileComponentType.Engine,
                        enumMissileComponentType.Engine,
                        enumMissileComponentType.Payload,
                        enumMissileComponentType.Payload,
                        enumMissileComponentType.Payload,
                        enumMissileComponentType.Cap,
                    };
                case 12:
                    return new[] {
                        enumMissileComponentType.Control,
                        enumMissileComponentType.Drogue,
                        enumMissileComponentType.Drogue,
                        enumMissileComponentType.Drogue,
                        enumMissileComponentType.Engine,
                        enumMissileComponentType.Engine,
                        enumMissileComponentType.Engine,
                        enumMissileComponentType.Payload,
                        enumMissileComponentType.Payload,
                        enumMissileComponentType.Payload,
                        enumMissileComponentType.Payload,
                        enumMissileComponentType.Cap,
                    };

                // Reached for 3, 5, 7, 9, 11, counts above 12, and zero or negative counts. A zero
                // count gives an empty array, so the write to index 0 throws
                // IndexOutOfRangeException. A negative count makes the array allocation throw
                // OverflowException.
                default:
                    var types = new enumMissileComponentType[moduleCount];
                    types[0] = enumMissileComponentType.Control;
                    types[moduleCount - 1] = enumMissileComponentType.Cap;

                    for (int i = 1; i < moduleCount - 1; i++)
                    {
                        // The Drogue bound uses integer division and the Engine bound uses float
                        // division. For 9 modules, slot 1 is Drogue (1 < 2), slots 2 to 4 are
                        // Engine (below 5) and slots 5 to 7 are Payload. For 7 modules the Drogue
                        // bound is 1, giving Control, three Engines, two Payloads and a Cap. For 3
                        // modules the result is Control, Payload, Cap.
                        if (i < (moduleCount / 3) - 1) types[i] = enumMissileComponentType.Drogue;
                        else if (i < ((2 * moduleCount) / 3f) - 1f) types[i] = enumMissileComponentType.Engine;
                        else types[i] = enumMissileComponentType.Payload;
                    }
                    return types;
            }
        }
    }
}
