/*
 * Subclasses TwoDDictionaryTwoD with int as its type argument and adds no members.
 */
using SeltaVel.Core.Collections.Arrays;

namespace SeltaVel.Blocks.RingShields
{
    public class ShieldPipeStorage : TwoDDictionaryTwoD<int>
    {
    }
}
