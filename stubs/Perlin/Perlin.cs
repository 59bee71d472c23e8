// Replacement for the Perlin noise class of the engine maker's procedural examples, written from its callers.
using System;

public class Perlin
{
	private readonly int[] _permutation = new int[512];

	public Perlin() : this(Environment.TickCount)
	{
	}

	public Perlin(int seed)
	{
		int[] values = new int[256];
		for (int i = 0; i < 256; i++)
		{
			values[i] = i;
		}
		Random random = new Random(seed);
		for (int i = 255; i > 0; i--)
		{
			int j = random.Next(i + 1);
			int swap = values[i];
			values[i] = values[j];
			values[j] = swap;
		}
		for (int i = 0; i < 512; i++)
		{
			_permutation[i] = values[i & 255];
		}
	}

	/// <summary>
	/// Gradient noise in about -1..1, smooth in all three coordinates.
	/// </summary>
	public float Noise(float x, float y, float z)
	{
		int floorX = (int)Math.Floor(x);
		int floorY = (int)Math.Floor(y);
		int floorZ = (int)Math.Floor(z);
		int cellX = floorX & 255;
		int cellY = floorY & 255;
		int cellZ = floorZ & 255;
		x -= floorX;
		y -= floorY;
		z -= floorZ;
		float u = Fade(x);
		float v = Fade(y);
		float w = Fade(z);
		int[] p = _permutation;
		int a = p[cellX] + cellY;
		int aa = p[a] + cellZ;
		int ab = p[a + 1] + cellZ;
		int b = p[cellX + 1] + cellY;
		int ba = p[b] + cellZ;
		int bb = p[b + 1] + cellZ;
		return Lerp(w,
			Lerp(v,
				Lerp(u, Grad(p[aa], x, y, z), Grad(p[ba], x - 1, y, z)),
				Lerp(u, Grad(p[ab], x, y - 1, z), Grad(p[bb], x - 1, y - 1, z))),
			Lerp(v,
				Lerp(u, Grad(p[aa + 1], x, y, z - 1), Grad(p[ba + 1], x - 1, y, z - 1)),
				Lerp(u, Grad(p[ab + 1], x, y - 1, z - 1), Grad(p[bb + 1], x - 1, y - 1, z - 1))));
	}

	private static float Fade(float t)
	{
		return t * t * t * (t * (t * 6f - 15f) + 10f);
	}

	private static float Lerp(float t, float a, float b)
	{
		return a + t * (b - a);
	}

	private static float Grad(int hash, float x, float y, float z)
	{
		int h = hash & 15;
		float u = h < 8 ? x : y;
		float v = h < 4 ? y : (h == 12 || h == 14 ? x : z);
		return ((h & 1) == 0 ? u : -u) + ((h & 2) == 0 ? v : -v);
	}
}
