/*
 * Tracks distance since the last ground check and tests a position for a ground hit.
 */
using UnityEngine;

public interface IGroundHitChecker
{
	float DistanceSinceGroundCheck { get; set; }
	bool GroundHitCheck(Vector3 positionNow);
}
