// Stand-in for the engine's TerrainData, written from its callers: keeps the heights and splat maps it is given; a
// placeholder asset (blank art) holds none, so what was never written reads as 0 and writes past its size make it grow.
using System;

namespace UnityEngine
{
	public class TerrainData : Object
	{
		private float[,] m_Heights = new float[33, 33];
		private float[,,] m_Alphamaps = new float[16, 16, 1];
		private int m_AlphamapResolution = 16;
		public Vector3 size { get; set; } = new Vector3(1000f, 600f, 1000f);
		public SplatPrototype[] splatPrototypes { get; set; } = new SplatPrototype[0];

		public int heightmapResolution
		{
			get
			{
				return m_Heights.GetLength(0);
			}
			set
			{
				// Any size from 1 up is taken as given and wipes the heights, whereas Unity rounds
				// it to a power of two plus one.
				int r = Mathf.Max(1, value);
				m_Heights = new float[r, r];
			}
		}

		public int heightmapWidth
		{
			get
			{
				return m_Heights.GetLength(1);
			}
		}

		public int heightmapHeight
		{
			get
			{
				return m_Heights.GetLength(0);
			}
		}

		public int alphamapResolution
		{
			get
			{
				return m_AlphamapResolution;
			}
			set
			{
				m_AlphamapResolution = Mathf.Max(1, value);
				m_Alphamaps = new float[m_AlphamapResolution, m_AlphamapResolution, alphamapLayers];
			}
		}

		public int alphamapLayers
		{
			get
			{
				return Mathf.Max(1, splatPrototypes != null ? splatPrototypes.Length : 0);
			}
		}

		public Vector3 heightmapScale
		{
			get
			{
				int r = Mathf.Max(1, heightmapResolution - 1);
				return new Vector3(size.x / r, size.y, size.z / r);
			}
		}

		public float[,] GetHeights(int xBase, int yBase, int width, int height)
		{
			float[,] result = new float[height, width];
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					// Cells past the stored map read as 0 here, where Unity rejects a read outside
					// the heightmap.
					result[y, x] = yBase + y < m_Heights.GetLength(0) && xBase + x < m_Heights.GetLength(1) ? m_Heights[yBase + y, xBase + x] : 0f;
				}
			}
			return result;
		}

		public void SetHeights(int xBase, int yBase, float[,] heights)
		{
			// A write past the edge grows the map and keeps the old heights, where Unity rejects
			// it.
			if (yBase + heights.GetLength(0) > m_Heights.GetLength(0) || xBase + heights.GetLength(1) > m_Heights.GetLength(1))
			{
				float[,] grown = new float[Mathf.Max(m_Heights.GetLength(0), yBase + heights.GetLength(0)), Mathf.Max(m_Heights.GetLength(1), xBase + heights.GetLength(1))];
				SetInto(grown, m_Heights);
				m_Heights = grown;
			}
			for (int y = 0; y < heights.GetLength(0) && yBase + y < m_Heights.GetLength(0); y++)
			{
				for (int x = 0; x < heights.GetLength(1) && xBase + x < m_Heights.GetLength(1); x++)
				{
					m_Heights[yBase + y, xBase + x] = heights[y, x];
				}
			}
		}

		public float GetHeight(int x, int y)
		{
			x = Mathf.Clamp(x, 0, m_Heights.GetLength(1) - 1);
			y = Mathf.Clamp(y, 0, m_Heights.GetLength(0) - 1);
			return m_Heights[y, x] * size.y;
		}

		public float GetInterpolatedHeight(float x, float y)
		{
			float fx = Mathf.Clamp01(x) * (m_Heights.GetLength(1) - 1);
			float fy = Mathf.Clamp01(y) * (m_Heights.GetLength(0) - 1);
			int x0 = (int)fx;
			int y0 = (int)fy;
			float tx = fx - x0;
			float ty = fy - y0;
			float a = Mathf.Lerp(GetHeight(x0, y0), GetHeight(x0 + 1, y0), tx);
			float b = Mathf.Lerp(GetHeight(x0, y0 + 1), GetHeight(x0 + 1, y0 + 1), tx);
			return Mathf.Lerp(a, b, ty);
		}

		public float[,,] GetAlphamaps(int x, int y, int width, int height)
		{
			int layers = m_Alphamaps.GetLength(2);
			float[,,] result = new float[height, width, layers];
			for (int j = 0; j < height; j++)
			{
				for (int i = 0; i < width; i++)
				{
					for (int l = 0; l < layers; l++)
					{
						result[j, i, l] = y + j < m_Alphamaps.GetLength(0) && x + i < m_Alphamaps.GetLength(1) ? m_Alphamaps[y + j, x + i, l] : 0f;
					}
				}
			}
			return result;
		}

		public void SetAlphamaps(int x, int y, float[,,] map)
		{
			if (m_Alphamaps.GetLength(2) != map.GetLength(2))
			{
				m_Alphamaps = new float[m_AlphamapResolution, m_AlphamapResolution, map.GetLength(2)];
			}
			// As with heights, a write past the edge grows the square map here rather than failing
			// as in Unity.
			if (y + map.GetLength(0) > m_Alphamaps.GetLength(0) || x + map.GetLength(1) > m_Alphamaps.GetLength(1))
			{
				m_AlphamapResolution = Mathf.Max(m_AlphamapResolution, Mathf.Max(y + map.GetLength(0), x + map.GetLength(1)));
				float[,,] grown = new float[m_AlphamapResolution, m_AlphamapResolution, map.GetLength(2)];
				for (int j = 0; j < m_Alphamaps.GetLength(0); j++)
				{
					for (int i = 0; i < m_Alphamaps.GetLength(1); i++)
					{
						for (int l = 0; l < map.GetLength(2); l++)
						{
							grown[j, i, l] = m_Alphamaps[j, i, l];
						}
					}
				}
				m_Alphamaps = grown;
			}
			for (int j = 0; j < map.GetLength(0) && y + j < m_Alphamaps.GetLength(0); j++)
			{
				for (int i = 0; i < map.GetLength(1) && x + i < m_Alphamaps.GetLength(1); i++)
				{
					for (int l = 0; l < map.GetLength(2); l++)
					{
						m_Alphamaps[y + j, x + i, l] = map[j, i, l];
					}
				}
			}
		}

		private static void SetInto(float[,] target, float[,] source)
		{
			for (int y = 0; y < source.GetLength(0); y++)
			{
				for (int x = 0; x < source.GetLength(1); x++)
				{
					target[y, x] = source[y, x];
				}
			}
		}

		public void RefreshPrototypes()
		{
		}
	}
}
