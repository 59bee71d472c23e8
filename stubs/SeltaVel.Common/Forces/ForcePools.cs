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
			private static readonly Pool _pool = new Pool(false, false);

			public static int SpecialsMade => _pool.SpecialsMade;

			public static int InControl => _pool.InControl;

			public static VehicleForce Acquire() => _pool.Acquire();

			public static void Release(VehicleForce force) => _pool.Release(force);
		}

		/// <summary>
		/// Hands out, and takes back, forces at points local to the main hull.
		/// </summary>
		public static class MainHullLocal
		{
			private static readonly Pool _pool = new Pool(true, false);

			public static int SpecialsMade => _pool.SpecialsMade;

			public static int InControl => _pool.InControl;

			public static VehicleForce Acquire() => _pool.Acquire();

			public static void Release(VehicleForce force) => _pool.Release(force);
		}

		/// <summary>
		/// Hands out, and takes back, forces at the centre of mass.
		/// </summary>
		public static class ComForcePool
		{
			private static readonly Pool _pool = new Pool(false, true);

			public static int SpecialsMade => _pool.SpecialsMade;

			public static int InControl => _pool.InControl;

			public static VehicleForce Acquire() => _pool.Acquire();

			public static void Release(VehicleForce force) => _pool.Release(force);
		}

		private sealed class Pool
		{
			private readonly Stack<VehicleForce> _free = new Stack<VehicleForce>();
			private readonly bool _local;
			private readonly bool _atCentreOfMass;

			public Pool(bool local, bool atCentreOfMass)
			{
				_local = local;
				_atCentreOfMass = atCentreOfMass;
			}

			/// <summary>
			/// How many forces this pool has had to make because none was free.
			/// </summary>
			public int SpecialsMade { get; private set; }

			/// <summary>
			/// How many forces are handed out and not yet given back.
			/// </summary>
			public int InControl { get; private set; }

			public VehicleForce Acquire()
			{
				lock (_free)
				{
					InControl++;
					if (_free.Count > 0)
					{
						return _free.Pop();
					}
					SpecialsMade++;
					return new VehicleForce(_local, _atCentreOfMass);
				}
			}

			public void Release(VehicleForce force)
			{
				lock (_free)
				{
					InControl--;
					_free.Push(force);
				}
			}
		}
	}
}
