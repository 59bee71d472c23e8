// Replacement for the framework's force pools ForcePools.Global, ForcePools.MainHullLocal and ForcePools.ComForcePool, written from their callers.
using System.Collections.Generic;

namespace SeltaVel.Common.Forces
{
	/// <summary>
	/// The pools that hand out, and take back, the forces asked of vehicles.
	/// </summary>
	public static class ForcePools
	{
		/// <summary>
		/// Hands out, and takes back, forces at points in the world.
		/// </summary>
		public static class Global
		{
			private static readonly Pool<ForceAtGlobalPoint> _pool = new Pool<ForceAtGlobalPoint>();

			public static int SpecialsMade => _pool.SpecialsMade;

			public static int InControl => _pool.InControl;

			public static ForceAtGlobalPoint Acquire() => _pool.Acquire();

			public static void Release(ForceAtGlobalPoint force) => _pool.Release(force);
		}

		/// <summary>
		/// Hands out, and takes back, forces at points local to the main hull.
		/// </summary>
		public static class MainHullLocal
		{
			private static readonly Pool<ForceAtMainHullLocalPoint> _pool = new Pool<ForceAtMainHullLocalPoint>();

			public static int SpecialsMade => _pool.SpecialsMade;

			public static int InControl => _pool.InControl;

			public static ForceAtMainHullLocalPoint Acquire() => _pool.Acquire();

			public static void Release(ForceAtMainHullLocalPoint force) => _pool.Release(force);
		}

		/// <summary>
		/// Hands out, and takes back, forces at the centre of mass.
		/// </summary>
		public static class ComForcePool
		{
			private static readonly Pool<ComForce> _pool = new Pool<ComForce>();

			public static int SpecialsMade => _pool.SpecialsMade;

			public static int InControl => _pool.InControl;

			public static ComForce Acquire() => _pool.Acquire();

			public static void Release(ComForce force) => _pool.Release(force);
		}

		private sealed class Pool<T> where T : VehicleForce, new()
		{
			private readonly Stack<T> _free = new Stack<T>();

			/// <summary>
			/// How many forces this pool has had to make because none was free.
			/// </summary>
			public int SpecialsMade { get; private set; }

			/// <summary>
			/// How many forces are handed out and not yet given back.
			/// </summary>
			public int InControl { get; private set; }

			public T Acquire()
			{
				lock (_free)
				{
					InControl++;
					T force;
					if (_free.Count > 0)
					{
						force = _free.Pop();
					}
					else
					{
						SpecialsMade++;
						force = new T();
					}
					force.HandedOut(() => Release(force));
					return force;
				}
			}

			public void Release(T force)
			{
				force.HandedOut(null);
				lock (_free)
				{
					InControl--;
					_free.Push(force);
				}
			}
		}
	}
}
