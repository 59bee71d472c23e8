/*
 * Something that captures or defends an area. It reports its faction, universal position and map
 * board section, and whether it is a dead blueprint fleet.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Planets.World.Layouts;

namespace SeltaVel.Ftd.Modes.Campaign.AreaCapturing
{
    public interface ICapturerAndDefender
    {
        ObjectId FactionId { get; }

        Vector3d UniversalPosition { get; }

        MapBoardSection MapBoardSection { get; }

        bool IsDeadBlueprintFleet();
    }
}
