/*
 * Extends a blockading fleet with a Vector3d position and blockade info.
 */
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Fleets.Blockading;

public interface IBlockadeFleet : IBlockadingFleet
{
    Vector3d UniversalPosition { get; }

    bool IsDeadBlueprintFleet();
    IBlockadeInfo BlockadeInfo { get; }
}
