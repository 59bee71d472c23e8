/*
 * Gantry view exposing components, grid position, item definition and alive state, along with a
 * change-sync call and local-to-global point conversion.
 */
using SeltaVel.Core.Types;
using SeltaVel.Modding.Types;
using UnityEngine;

public interface IGantry
{
    ComponentContainer Components { get; }
    Vector3i LocalPosition { get; }
    ItemDefinition item { get; }
    bool IsAlive { get; }
    void StuffChangedSyncIt();
    Vector3 LocalPointToGlobalPoint(Vector3 vector3);
}
