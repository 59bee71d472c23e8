/*
 * Assesses foundations over an x, z and minimum-y box and returns heights at local grid positions.
 */
using UnityEngine;
using SeltaVel.Core.Types;

public interface ILandHeights
{
	void AssessFoundations(Vector3 position, Quaternion rotation, int minx, int maxx, int minz, int maxz, int miny);

	float GetHeight(Vector3i localPosition);
}
