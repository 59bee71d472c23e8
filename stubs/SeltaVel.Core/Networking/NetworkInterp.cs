// Replacement for the framework's NetworkInterp (smooths an object's received network states: interpolates between them a little in the past, or extrapolates past the newest), written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Core.Networking
{
	public class NetworkInterp
	{
		const int BufferSize = 20;

		/// <summary>How far in the past (seconds) states are shown, so that there are two to interpolate between.</summary>
		public float Delay = 0.1f;

		/// <summary>How far (0 to 1) the object's own state is moved towards an interpolated state each time.</summary>
		public float ServerCopySlerpValue = 1f;

		/// <summary>How far (0 to 1) the object's own state is moved towards an extrapolated state each time.</summary>
		public float ServerCopySlerpValueExtrapolation = 1f;

		/// <summary>The longest time past the newest state that is extrapolated.</summary>
		public double ExtrapolationLimit = 0.5;

		/// <summary>The vector that is a position moved on by the vector after it (a velocity) when extrapolating; -1 for none.</summary>
		public int v_extrapIndex = -1;

		readonly List<State> _states = new List<State>();
		readonly Queue<float> _arrivals = new Queue<float>();

		/// <summary>True once states have come in and not been reset.</summary>
		public bool IsActive => _states.Count > 0;

		/// <summary>True when a state has come in during the last two seconds.</summary>
		public bool IsResponding => _arrivals.Count > 0 && Time.realtimeSinceStartup - LastArrival < 2f;

		/// <summary>True when there is something to smooth towards.</summary>
		public bool WorthRunning => IsActive && IsResponding;

		/// <summary>Seconds between the newest state's time and its arrival, by the network clock.</summary>
		public float Latency { get; private set; }

		public float MessagesPerSecond
		{
			get
			{
				PruneArrivals();
				return _arrivals.Count;
			}
		}

		float LastArrival { get; set; }

		public void NewState(State state)
		{
			float now = Time.realtimeSinceStartup;
			LastArrival = now;
			_arrivals.Enqueue(now);
			PruneArrivals();
			Latency = Mathf.Max(0f, (float)(Network.time - state.time));
			int i = 0;
			while (i < _states.Count && _states[i].time > state.time)
			{
				i++;
			}
			_states.Insert(i, state);
			if (_states.Count > BufferSize)
			{
				_states.RemoveAt(_states.Count - 1);
			}
		}

		void PruneArrivals()
		{
			float now = Time.realtimeSinceStartup;
			while (_arrivals.Count > 0 && now - _arrivals.Peek() > 1f)
			{
				_arrivals.Dequeue();
			}
		}

		public void Reset()
		{
			_states.Clear();
			_arrivals.Clear();
			Latency = 0f;
		}

		/// <summary>The state to show now, given the object's own state (returned when nothing has come in).</summary>
		public State CalculateStateNow(State current)
		{
			if (_states.Count == 0)
			{
				return current;
			}
			double showTime = current.time - Delay;
			State newest = _states[0];
			if (newest.time > showTime)
			{
				for (int i = 0; i < _states.Count - 1; i++)
				{
					State later = _states[i];
					State earlier = _states[i + 1];
					if (earlier.time <= showTime)
					{
						double span = later.time - earlier.time;
						float t = span > 0.0001 ? (float)((showTime - earlier.time) / span) : 0f;
						return Lerp(current, Lerp(earlier, later, t, showTime), ServerCopySlerpValue, showTime);
					}
				}
				return Lerp(current, _states[_states.Count - 1], ServerCopySlerpValue, showTime);
			}
			double ahead = Math.Min(showTime - newest.time, ExtrapolationLimit);
			Vector3[] vectors = (Vector3[])newest.v.Clone();
			if (v_extrapIndex >= 0 && v_extrapIndex + 1 < vectors.Length)
			{
				vectors[v_extrapIndex] += vectors[v_extrapIndex + 1] * (float)ahead;
			}
			return Lerp(current, new State(vectors, (Quaternion[])newest.r.Clone(), (float[])newest.f.Clone(), showTime), ServerCopySlerpValueExtrapolation, showTime);
		}

		/// <summary>From a towards b by t (0 to 1). Values b has and a lacks are taken from b.</summary>
		static State Lerp(State a, State b, float t, double time)
		{
			if (t >= 1f)
			{
				return new State(b.v, b.r, b.f, time);
			}
			Vector3[] vectors = new Vector3[b.v.Length];
			for (int i = 0; i < vectors.Length; i++)
			{
				vectors[i] = i < a.v.Length ? Vector3.Lerp(a.v[i], b.v[i], t) : b.v[i];
			}
			Quaternion[] rotations = new Quaternion[b.r.Length];
			for (int i = 0; i < rotations.Length; i++)
			{
				rotations[i] = i < a.r.Length ? Quaternion.Slerp(a.r[i], b.r[i], t) : b.r[i];
			}
			float[] values = new float[b.f.Length];
			for (int i = 0; i < values.Length; i++)
			{
				values[i] = i < a.f.Length ? Mathf.Lerp(a.f[i], b.f[i], t) : b.f[i];
			}
			return new State(vectors, rotations, values, time);
		}
	}
}
