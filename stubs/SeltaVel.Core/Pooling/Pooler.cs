// Replacement for the framework's Pooler (one shared instance of each object pool, made when first asked for), written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Core.Pooling
{
	public static class Pooler
	{
		static readonly Dictionary<Type, object> Pools = new Dictionary<Type, object>();
		static readonly object Sync = new object();

		public static T GetPool<T>() where T : class
		{
			lock (Sync)
			{
				if (!Pools.TryGetValue(typeof(T), out object pool))
				{
					// Pools that are behaviours live on a game object of their own; others are plain objects.
					pool = typeof(Component).IsAssignableFrom(typeof(T))
						? new GameObject(typeof(T).Name).AddComponent(typeof(T))
						: Activator.CreateInstance(typeof(T), true);
					Pools[typeof(T)] = pool;
				}
				return (T)pool;
			}
		}

		public static bool GetPoolOnlyIfExists<T>(out T pool) where T : class
		{
			lock (Sync)
			{
				bool exists = Pools.TryGetValue(typeof(T), out object found);
				pool = exists ? (T)found : null;
				return exists;
			}
		}

		/// <summary>Forgets every pool, so that the next request makes a fresh one.</summary>
		public static void Clear()
		{
			lock (Sync)
			{
				Pools.Clear();
			}
		}
	}
}
