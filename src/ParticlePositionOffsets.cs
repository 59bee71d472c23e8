using UnityEngine;

public class ParticlePositionOffsets
{
	private int _index;

	private Vector3[] _positions;

	/// <summary>
	/// Builds a fixed list of Perlin offsets for one seed. Sampling steps of 0.1 give a smooth,
	/// repeatable wander. The z part is zero before scaling.
	/// </summary>
	public ParticlePositionOffsets(int size, int seed, Vector3 scale)
	{
		Perlin perlin = new Perlin(seed);
		float num = 0.1f;
		_positions = new Vector3[size];
		for (int i = 0; i < size; i++)
		{
			float num2 = (float)(i + 1) * num;
			float num3 = 0f - num2;
			Vector3 vector = new Vector3(perlin.Noise(num2, num2, num2), perlin.Noise(num3, num3, num3));
			vector.Scale(scale);
			_positions[i] = vector;
		}
	}

	public Vector3 GetNextOffset()
	{
		// Throws once more than size offsets have been read.
		return _positions[_index++];
	}
}
