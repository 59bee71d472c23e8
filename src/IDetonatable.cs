/*
 * Block contract combining IACB_Fire with a parameterless Detonate call.
 */
using SeltaVel.Common.StatusChecking;

public interface IDetonatable : IBlock, IAlive, IFlagState, IACB_Fire
{
    void Detonate();
}
