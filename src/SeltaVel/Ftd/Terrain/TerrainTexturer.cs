/*
 * Fills a six-layer terrain splat map from a height map. One pass stores each cell's height and
 * the average absolute difference to its neighbours. Another pass maps that average to a 0 to 1
 * cliff weight in layer 0. Layers 1 to 5 then get weights from overlapping height bands set by
 * heightStops, minus the cliff weight.
 */
using System;
using UnityEngine;

namespace SeltaVel.Ftd.Terrain;

public class TerrainTexturer
{
	/// <summary>
	/// Layers 1 to 5 read entries 0 to 7, so the array needs eight ascending values.
	/// </summary>
	public float[] heightStops = new float[8] { 0.35f, 0.4f, 0.5f, 0.6f, 0.7f, 0.8f, 0.9f, 0.95f };

	public float slopeBlendMinAngle = 20f;

	public float slopeBlendMaxAngle = 45f;

	public void TextureTerrain(float[,,] alphamaps, float[,] heightMap, Vector3 size)
	{
		int resolution = alphamaps.GetLength(0);
		int heightMapSize = heightMap.GetLength(0);
		int step = 1;
		// When the height map is at least twice the splat resolution, every second sample is read.
		if (heightMapSize >= resolution * 2)
		{
			step = 2;
		}
		float[,] heights = new float[resolution, resolution];
		float[,] slopes = new float[resolution, resolution];
		// Height step per cell, as a fraction of size.y, at the given angle. Example: size.x 1000,
		// resolution 500 and size.y 200 give 2 × tan 20° / 200 ≈ 0.0036 here, and 0.01 for 45°.
		float minSlope = size.x / (float)resolution * Mathf.Tan(slopeBlendMinAngle * ((float)Math.PI / 180f)) / size.y;
		float maxSlope = size.x / (float)resolution * Mathf.Tan(slopeBlendMaxAngle * ((float)Math.PI / 180f)) / size.y;
		int columns = 0;
		int rows = 0;
		int columnOffset = 0;
		int rowOffset = 0;
		int centerColumn = 0;
		int centerRow = 0;
		float height = 0f;
		float difference = 0f;
		for (int y = 0; y < resolution; y++)
		{
			if (y == 0)
			{
				rows = 2;
				rowOffset = 0;
				centerRow = 0;
			}
			else if (y == resolution - 1)
			{
				rows = 2;
				rowOffset = -1;
				centerRow = 1;
			}
			else
			{
				rows = 3;
				rowOffset = -1;
				centerRow = 1;
			}
			for (int x = 0; x < resolution; x++)
			{
				if (x == 0)
				{
					columns = 2;
					columnOffset = 0;
					centerColumn = 0;
				}
				else if (x == resolution - 1)
				{
					columns = 2;
					columnOffset = -1;
					centerColumn = 1;
				}
				else
				{
					columns = 3;
					columnOffset = -1;
					centerColumn = 1;
				}
				// The offsets cancel, so this reads the sample at (x, y) times step. Corner cells
				// average 3 neighbours, edge cells 5 and interior cells 8.
				height = heightMap[(x + centerColumn + columnOffset) * step, (y + centerRow + rowOffset) * step];
				heights[x, y] = height;
				float totalDifference = 0f;
				float neighbourCount = columns * rows - 1;
				for (int row = 0; row < rows; row++)
				{
					for (int column = 0; column < columns; column++)
					{
						if (column != centerColumn || row != centerRow)
						{
							difference = Mathf.Abs(height - heightMap[(x + column + columnOffset) * step, (y + row + rowOffset) * step]);
							totalDifference += difference;
						}
					}
				}
				slopes[x, y] = totalDifference / neighbourCount;
			}
		}
		float slope = 0f;
		for (int y = 0; y < resolution; y++)
		{
			for (int x = 0; x < resolution; x++)
			{
				slope = slopes[x, y];
				if (slope < minSlope)
				{
					slope = 0f;
				}
				else if (slope < maxSlope)
				{
					// With the thresholds above, 0.0068 becomes (0.0068 − 0.0036) / 0.0064 ≈ 0.5.
					slope = (slope - minSlope) / (maxSlope - minSlope);
				}
				else if (slope > maxSlope)
				{
					slope = 1f;
				}
				slopes[x, y] = slope;
				alphamaps[x, y, 0] = slope;
			}
		}
		float lowStart = 0f;
		float lowEnd = 0f;
		float slopeWeight = 0f;
		float highStart = 1f;
		float highEnd = 1f;
		float cellHeight = 0f;
		float weight = 0f;
		for (int layer = 1; layer < 6; layer++)
		{
			for (int y = 0; y < resolution; y++)
			{
				for (int x = 0; x < resolution; x++)
				{
					lowStart = 0f;
					lowEnd = 0f;
					highStart = 1f;
					highEnd = 1f;
					weight = 0f;
					if (layer > 1)
					{
						// Layer 1 has no lower ramp and layer 5 no upper ramp, so heights from 0
						// to 0.35 give layer 1 full weight, and heights from 0.95 to 1 give layer
						// 5 full weight.
						lowStart = heightStops[layer * 2 - 4];
						lowEnd = heightStops[layer * 2 - 3];
					}
					if (layer < 5)
					{
						highStart = heightStops[layer * 2 - 2];
						highEnd = heightStops[layer * 2 - 1];
					}
					cellHeight = heights[x, y];
					if (cellHeight >= lowEnd && cellHeight <= highStart)
					{
						weight = 1f;
					}
					else if (cellHeight >= lowStart && cellHeight < lowEnd)
					{
						// Neighbouring bands cross-fade: at height 0.375, layer 1 gets 1 − 0.025 /
						// 0.05 = 0.5 and layer 2 gets 0.5.
						weight = (cellHeight - lowStart) / (lowEnd - lowStart);
					}
					else if (cellHeight > highStart && cellHeight <= highEnd)
					{
						weight = 1f - (cellHeight - highStart) / (highEnd - highStart);
					}
					slopeWeight = slopes[x, y];
					// A mid-band cell with cliff weight 0.3 keeps 0.7 of its band weight.
					weight -= slopeWeight;
					if (weight < 0f)
					{
						weight = 0f;
					}
					alphamaps[x, y, layer] = weight;
				}
			}
		}
	}
}
