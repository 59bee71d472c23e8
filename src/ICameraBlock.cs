/*
 * Block contract whose only addition is a read-only zoom level.
 */
using SeltaVel.Common.StatusChecking;

public interface ICameraBlock : IBlock, IAlive, IFlagState
{
    float ZoomLevel { get; }
}
