/*
 * Sets and clears flags per integer connection type, wipes them all, and reads the outward local
 * direction.
 */
using SeltaVel.Core.Types;

public interface IConnectionTypes
{
    bool Connection(int type);
    void SetConnection(int type);
    void SetNoConnection(int type);
    void WipeConnections();
    int ConnectionTypeCount { get; }
    Vector3i LocalOutDirection { get; }
}
