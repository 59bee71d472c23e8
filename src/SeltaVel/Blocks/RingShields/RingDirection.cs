/*
 * Three ring orientations, each named by a direction pair and two axis letters.
 */
namespace SeltaVel.Blocks.RingShields
{
    public enum RingDirection
    {
        RightLeft_ZY,
        UpDown_ZX,
        ForwardBackwards_XY
    }
}
