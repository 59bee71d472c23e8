using System;
using SeltaVel.Core.Collections.Arrays;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Terrain;
using UnityEngine;

/// <summary>
/// Caches terrain altitude under a fixed structure's footprint, keyed by local x and z.
/// </summary>
public class LandHeights : ILandHeights
{
	private Vector3 _structureGameWorldPosition;
	private Quaternion _structureGameWorldRotation;
	private readonly IStorageTwoD<float> _foundations = new TwoDDictionaryTwoD<float>();
	private float _maxHeight = -1000f;

	/// <summary>
	/// Skips the sampling when position and rotation are unchanged, so repeated calls on a static
	/// structure cost nothing.
	/// </summary>
	public void AssessFoundations(Vector3 position, Quaternion rotation, int minx, int maxx, int minz, int maxz, int miny)
	{
		if (position == _structureGameWorldPosition && rotation == _structureGameWorldRotation)
		{
			return;
		}
		_structureGameWorldPosition = position;
		_structureGameWorldRotation = rotation;
		_foundations.Clear();
		Vector3 vector;
		Vector3i localPosition = new Vector3i(0, miny, 0);
		// Samples a margin of four cells past each edge; for minx 0 and maxx 10 that covers x from
		// -4 to 14.
		int num = 4;
		for (int i = minx - num; i <= maxx + num; i++)
		{
			for (int j = minz - num; j <= maxz + num; j++)
			{
				localPosition.x = i;
				localPosition.z = j;
				vector = Transforms.LocalToGlobal((Vector3)localPosition, position, rotation);
				float num2 = StaticTerrainAltitude.AltitudeForGameWorldPositionInMainFrame(vector);
				// _maxHeight is not reset by Clear, so it keeps the highest value from every
				// earlier assessment.
				_maxHeight = Math.Max(_maxHeight, num2);
				_foundations.Write(i, j, num2);
			}
		}
	}

	/// <summary>
	/// Outside the sampled area this logs an error and returns the highest altitude seen, or -1000
	/// before any sampling.
	/// </summary>
	public float GetHeight(Vector3i localPosition)
	{
		float result;
		if (_foundations.TryRead(localPosition.x, localPosition.z, out result))
		{
			return result;
		}
		AdvLogger.LogError(string.Format("Had to return max height for {0} {1}", localPosition.x, localPosition.z));
		return _maxHeight;
	}
}
