/*
 * Contract for a damaging object tracked in qualification tests, giving its position and a
 * LifeCycleTracker.
 */
using UnityEngine;

public interface I_QualificationTrackedDamagingObject
{
	Vector3 Position { get; }

	LifeCycleTracker LifeCycleTracker { get; }
}
