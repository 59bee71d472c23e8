/*
 * Records whether something is blockaded, by which fleet, and the distance given when the blockade
 * was set.
 */
namespace SeltaVel.Ftd.Fleets.Blockading
{
    public interface IBlockadeInfo
    {
        void SetBlockadingFleet(IBlockadingFleet fleet, double distance);

        void RemoveBlockade();

        bool IsBlockaded { get; }

        IBlockadingFleet FleetBlockadedBy { get; }
    }
}
