/*
 * Precomputes a table of seeded Perlin offsets and hands them out in order. Entry i samples noise
 * at (i + 1) × 0.1 on the diagonal for x and at the negated value for y, then scales each axis; z
 * is zero.
 */
using UnityEngine;

public class ParticlePositionOffsets
{
	private int _index;

	private Vector3[] _positions;

	public ParticlePositionOffsets(int size, int seed, Vector3 scale)
	{
		Perlin perlin = new Perlin(seed);
		float sampleStep = 0.1f;
		_positions = new Vector3[size];
		for (int i = 0; i < size; i++)
		{
			float sample = (float)(i + 1) * sampleStep;
			float negatedSample = 0f - sample;
			Vector3 offset = new Vector3(perlin.Noise(sample, sample, sample), perlin.Noise(negatedSample, negatedSample, negatedSample));
			offset.Scale(scale);
			_positions[i] = offset;
		}
	}

	public Vector3 GetNextOffset()
	{
		// The index is never reset, so at most size calls can be served.
		return _positions[_index++];
	}
}
