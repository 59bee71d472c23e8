// Replacement for the framework's SimplePooler (one shared instance of each simple pool, made when first asked for), written from its callers.
using System;
using System.Collections.Generic;

namespace SeltaVel.Core.Pooling
{
	public static class SimplePooler
	{
		static readonly Dictionary<Type, ISimplePool> Pools = new Dictionary<Type, ISimplePool>();
		static readonly object Sync = new object();

		public static T GetPool<T>() where T : class, ISimplePool, new()
		{
			lock (Sync)
			{
				if (!Pools.TryGetValue(typeof(T), out ISimplePool pool))
				{
					pool = new T();
					Pools[typeof(T)] = pool;
				}
				return (T)pool;
			}
		}

		/// <summary>Gives the pool only when it has been made already.</summary>
		public static bool GetPoolOnlyIfExists<T>(ref T pool) where T : class, ISimplePool
		{
			lock (Sync)
			{
				if (Pools.TryGetValue(typeof(T), out ISimplePool found))
				{
					pool = (T)found;
					return true;
				}
				return false;
			}
		}
	}
}
