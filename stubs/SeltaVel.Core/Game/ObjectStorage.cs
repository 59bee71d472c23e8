// Replacement for the framework's ObjectStorage, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Core.Game
{
	/// <summary>A list of the live objects of one kind, with a function that says where each one is.</summary>
	public class ObjectStorage<T>
	{
		readonly Func<T, Vector3> _getPosition;

		public ObjectStorage(Func<T, Vector3> getPosition)
		{
			_getPosition = getPosition;
		}

		public List<T> Objects { get; } = new List<T>();

		public int Count => Objects.Count;

		public void Add(T item)
		{
			Objects.Add(item);
		}

		public void Remove(T item)
		{
			Objects.Remove(item);
		}

		public void TearDown()
		{
			Objects.Clear();
		}

		/// <summary>Every stored object within radius of position that passes the filter.</summary>
		public List<T> GetAllNearby(Vector3 position, float radius, Func<T, bool> filter)
		{
			List<T> nearby = new List<T>();
			float radiusSquared = radius * radius;
			for (int i = 0; i < Objects.Count; i++)
			{
				T item = Objects[i];
				if (filter(item) && (_getPosition(item) - position).sqrMagnitude <= radiusSquared)
				{
					nearby.Add(item);
				}
			}
			return nearby;
		}

		/// <summary>Every stored object that passes the filter.</summary>
		public List<T> GetAll(Func<T, bool> filter)
		{
			return Objects.FindAll(item => filter(item));
		}

		/// <summary>The stored object nearest to position, or the default when none is stored.</summary>
		public T GetClosest(Vector3 position)
		{
			T closest = default(T);
			float best = float.MaxValue;
			for (int i = 0; i < Objects.Count; i++)
			{
				float distanceSquared = (_getPosition(Objects[i]) - position).sqrMagnitude;
				if (distanceSquared < best)
				{
					best = distanceSquared;
					closest = Objects[i];
				}
			}
			return closest;
		}

		/// <summary>How many stored objects that pass the filter lie within radius of position.</summary>
		public float DensityMetric(Vector3 position, float radius, Func<T, bool> filter)
		{
			return GetAllNearby(position, radius, filter).Count;
		}
	}
}
