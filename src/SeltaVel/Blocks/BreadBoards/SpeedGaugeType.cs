/*
 * Picks which speed a gauge reports: total, forward or vertical.
 */
namespace SeltaVel.Blocks.BreadBoards
{
    public enum SpeedGaugeType
    {
        Total,
        Forward,
        Vertical
    }
}
