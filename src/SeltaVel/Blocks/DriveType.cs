/*
 * Names the drive channels: main, secondary, tertiary, three rotation axes, three translation
 * axes, and A to E.
 */
namespace SeltaVel.Blocks
{
    public enum DriveType
    {
        Main,
        Secondary,
        Tertiary,
        Roll,
        Pitch,
        Yaw,
        Forwards,
        Up,
        Right,
        A,
        B,
        C,
        D,
        E
    }
}
