using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using UnityEngine;

namespace SeltaVel.Ftd.Planets.World.Layouts
{
	/// <summary>
	/// Terrain height noise: octaves of smoothed random grids, each with twice the frequency and
	/// half the amplitude of the one before, summed and scaled so the result runs from 0 to
	/// Amplitude. The same frequency, amplitude, octaves and seed always give the same heights.
	/// </summary>
	public class PerlinNoise
	{
		private readonly PerlinNoise2D[] _octaves;

		private readonly float _totalAmplitude;

		public PerlinNoise(int frequency, float amplitude, int octaves, int seed)
		{
			Frequency = frequency;
			Amplitude = amplitude;
			Octaves = Mathf.Max(1, octaves);
			Seed = seed;
			_octaves = new PerlinNoise2D[Octaves];
			float octaveAmplitude = 1f;
			int octaveFrequency = Mathf.Max(1, frequency);
			for (int i = 0; i < Octaves; i++)
			{
				_octaves[i] = new PerlinNoise2D(octaveFrequency, octaveAmplitude, seed + i);
				_totalAmplitude += octaveAmplitude;
				octaveAmplitude *= 0.5f;
				octaveFrequency *= 2;
			}
		}

		public int Frequency { get; }

		public float Amplitude { get; }

		public int Octaves { get; }

		public int Seed { get; }

		/// <summary>
		/// Height at cell (x, y) of a width by height grid that the noise is stretched over.
		/// </summary>
		public float GetValue(int x, int y, int width, int height)
		{
			double sum = 0.0;
			for (int i = 0; i < _octaves.Length; i++)
			{
				PerlinNoise2D octave = _octaves[i];
				double px = (double)x * octave.Frequency / Mathf.Max(1, width);
				double py = (double)y * octave.Frequency / Mathf.Max(1, height);
				int xa = (int)px;
				int ya = (int)py;
				sum += octave.Amplitude * octave.getInterpolatedPoint(xa, xa + 1, ya, ya + 1, px - xa, py - ya);
			}
			return (float)(sum / _totalAmplitude) * Amplitude;
		}

		/// <summary>
		/// Bytes held by the octaves' grids of random values.
		/// </summary>
		public long MemorySize()
		{
			long bytes = 0;
			foreach (PerlinNoise2D octave in _octaves)
			{
				bytes += (long)octave.Frequency * octave.Frequency * sizeof(double);
			}
			return bytes;
		}

		/// <summary>
		/// Fills every cell of the array with the noise stretched over the whole array.
		/// </summary>
		public void Run2D(float[,] heights)
		{
			int width = heights.GetLength(0);
			int height = heights.GetLength(1);
			for (int x = 0; x < width; x++)
			{
				for (int y = 0; y < height; y++)
				{
					heights[x, y] = GetValue(x, y, width, height);
				}
			}
		}
	}
}
