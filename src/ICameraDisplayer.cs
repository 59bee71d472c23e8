/*
 * Gives world positions and a viewing range, and can force a camera to disconnect.
 */
using UnityEngine;

public interface ICameraDisplayer
{
    Vector3 GetWorldPosition(VisibleCheckPositions localPosition);
    Vector3 worldDirection { get; }
    float MaxViewingDistance { get; }

    void ForceDisconnect(ICameraBlock camera);
}
