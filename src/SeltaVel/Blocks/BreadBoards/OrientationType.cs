/*
 * Picks which rotation axis an orientation reading uses: roll, pitch or yaw.
 */
namespace SeltaVel.Blocks.BreadBoards
{
    public enum OrientationType
    {
        Roll,
        Pitch,
        Yaw
    }
}
