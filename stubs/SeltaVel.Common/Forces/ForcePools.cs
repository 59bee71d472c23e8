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
			private static readonly Stack<VehicleForce> _free = new Stack<VehicleForce>();

			/// <summary>
			/// How many forces this pool has had to make because none was free.
			/// </summary>
			public static int SpecialsMade { get; private set; }

			/// <summary>
			/// How many forces are handed out and not yet given back.
			/// </summary>
			public static int InControl { get; private set; }

			public static VehicleForce Acquire()
			{
				lock (_free)
				{
					InControl++;
					if (_free.Count > 0)
					{
						return _free.Pop();
					}
					SpecialsMade++;
					return new VehicleForce(false, false);
				}
			}

			public static void Release(VehicleForce force)
			{
				lock (_free)
				{
					InControl--;
					_free.Push(force);
				}
			}
		}

		/// <summary>
		/// Hands out, and takes back, forces at points local to the main hull.
		/// </summary>
		public static class MainHullLocal
		{
			private static readonly Stack<VehicleForce> _free = new Stack<VehicleForce>();

			/// <summary>
			/// How many forces this pool has had to make because none was free.
			/// </summary>
			public static int SpecialsMade { get; private set; }

			/// <summary>
			/// How many forces are handed out and not yet given back.
			/// </summary>
			public static int InControl { get; private set; }

			public static VehicleForce Acquire()
			{
				lock (_free)
				{
					InControl++;
					if (_free.Count > 0)
					{
						return _free.Pop();
					}
					SpecialsMade++;
					return new VehicleForce(true, false);
				}
			}

			public static void Release(VehicleForce force)
			{
				lock (_free)
				{
					InControl--;
					_free.Push(force);
				}
			}
		}

		/// <summary>
		/// Hands out, and takes back, forces at the centre of mass.
		/// </summary>
		public static class ComForcePool
		{
			private static readonly Stack<VehicleForce> _free = new Stack<VehicleForce>();

			/// <summary>
			/// How many forces this pool has had to make because none was free.
			/// </summary>
			public static int SpecialsMade { get; private set; }

			/// <summary>
			/// How many forces are handed out and not yet given back.
			/// </summary>
			public static int InControl { get; private set; }

			public static VehicleForce Acquire()
			{
				lock (_free)
				{
					InControl++;
					if (_free.Count > 0)
					{
						return _free.Pop();
					}
					SpecialsMade++;
					return new VehicleForce(false, true);
				}
			}

			public static void Release(VehicleForce force)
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
