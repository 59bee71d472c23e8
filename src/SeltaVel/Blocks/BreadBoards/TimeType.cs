/*
 * Picks which time value is read: total, delta or timer.
 */
namespace SeltaVel.Blocks.BreadBoards
{
    public enum TimeType
    {
        Total,
        Delta,
        Timer
    }
}
