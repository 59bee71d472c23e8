/*
 * Chair with a transform, a global exit point and an occupancy check.
 */
using UnityEngine;

public interface IChair
{
    Transform ChairTransform { get; }
    Vector3 GlobalPositionOfExitPoint();
    bool HasInhabitant();
}
