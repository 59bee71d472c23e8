// Replacement for the framework's network State (positions, velocities, rotations and values of an object at a time), written from its callers.
using UnityEngine;

namespace SeltaVel.Core.Networking
{
	public class State
	{
		/// <summary>Vectors: positions, velocities and the like.</summary>
		public Vector3[] v;

		public Quaternion[] r;

		public float[] f;

		/// <summary>When the state held, in network seconds.</summary>
		public double time;

		public State(Vector3[] vectors, double time)
			: this(vectors, new Quaternion[0], new float[0], time)
		{
		}

		/// <summary>A state of plain numbers only.</summary>
		public State(float[] values, double time)
			: this(new Vector3[0], new Quaternion[0], values, time)
		{
		}

		public State(Vector3[] vectors, Quaternion[] rotations, double time)
			: this(vectors, rotations, new float[0], time)
		{
		}

		public State(Vector3[] vectors, Quaternion[] rotations, float[] values, double time)
		{
			v = vectors;
			r = rotations;
			f = values;
			this.time = time;
		}
	}
}
