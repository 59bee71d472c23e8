/*
 * Holds a position source with a priority and a name, and lets the owner release that source when
 * the aim point is discarded.
 */
using SeltaVel.Core.Returns;

public class AimPoint
{
    public IPositionReturn Position
    {
        get;
        set;
    }

    public float Priority
    {
        get;
        set;
    }

    public string Name
    {
        get;
        set;
    }

    public AimPoint(IPositionReturn fnPosition, float priority, string name)
    {
        Position = fnPosition;
        Priority = priority;
        Name = name;
    }

    public void CleanUp()
    {
        if (Position != null)
        {
            Position.CleanUp();
        }
        // The reference is cleared even when it was already null, so the position is never used
        // again after CleanUp.
        Position = null;
    }
}
