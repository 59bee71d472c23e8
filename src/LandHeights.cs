/*
 * Samples terrain altitude under a construct on a grid of local x,z cells and answers height
 * queries from that cache. Sampling repeats only when the world position or rotation changes.
 * Cells that were never sampled fall back to the highest altitude seen so far.
 */
using System;
using SeltaVel.Core.Collections.Arrays;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Terrain;
using UnityEngine;

public class LandHeights : ILandHeights
{
	private Vector3 _structureGameWorldPosition;
	private Quaternion _structureGameWorldRotation;
	private readonly IStorageTwoD<float> _foundations = new TwoDDictionaryTwoD<float>();
	/// <summary>
	/// Starts far below terrain so the first sample becomes the maximum; Math.Max means it is never
	/// lowered afterwards.
	/// </summary>
	private float _maxHeight = -1000f;

	public void AssessFoundations(Vector3 position, Quaternion rotation, int minx, int maxx, int minz, int maxz, int miny)
	{
		if (position == _structureGameWorldPosition && rotation == _structureGameWorldRotation)
		{
			return;
		}
		_structureGameWorldPosition = position;
		_structureGameWorldRotation = rotation;
		_foundations.Clear();
		Vector3 samplePosition;
		Vector3i localPosition = new Vector3i(0, miny, 0);
		// Widens the grid by four cells on each side: minx 0 and maxx 2 sample x from -4 to 6,
		// which is eleven columns.
		int margin = 4;
		for (int i = minx - margin; i <= maxx + margin; i++)
		{
			for (int j = minz - margin; j <= maxz + margin; j++)
			{
				localPosition.x = i;
				localPosition.z = j;
				samplePosition = Transforms.LocalToGlobal((Vector3)localPosition, position, rotation);
				float altitude = StaticTerrainAltitude.AltitudeForGameWorldPositionInMainFrame(samplePosition);
				_maxHeight = Math.Max(_maxHeight, altitude);
				_foundations.Write(i, j, altitude);
			}
		}
	}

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
