/*
 * Pairs an IProjectileAlive object with an iteration counter: IsAliveOnThisIteration holds only
 * while the object is active and no IncrementIteration has happened since that iteration was read.
 */
using SeltaVel.Ftd.Game.Pools;
public class LifeCycleTracker
{
    IProjectileAlive _objectToCheckAgainst { get; }

    private int _iteration = 0;

    public LifeCycleTracker(IProjectileAlive toCheckAgainst)
    {
        _objectToCheckAgainst = toCheckAgainst;
    }

    public int GetIteration()
    {
        return _iteration;
    }

    public void IncrementIteration()
    {
        _iteration++;
    }

    public bool IsAliveOnThisIteration(int iteration)
    {
        return _objectToCheckAgainst.IsActive && iteration == _iteration;
    }
}
