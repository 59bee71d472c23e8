using System;

namespace SeltaVel
{
	/// <summary>
	/// Rotational energy relations for the shaft simulations: the moments of inertia of the parts a
	/// shaft is built from, and the angular speed that stored energy gives (E = I w^2 / 2).
	/// </summary>
	public static class EnergyConst
	{
		/// <summary>
		/// Angular speed in radians per second of a body of this moment of inertia holding this
		/// energy; zero for no energy or no inertia.
		/// </summary>
		public static float AngularSpeedFromEnergy(float energy, float momentOfInertia)
		{
			if (energy <= 0f || momentOfInertia <= 0f)
			{
				return 0f;
			}
			return (float)Math.Sqrt(2f * energy / momentOfInertia);
		}

		/// <summary>
		/// Solid disk about its axis: m r^2 / 2.
		/// </summary>
		public static float DiskMomentOfInertia(float mass, float diameter)
		{
			float radius = diameter * 0.5f;
			return 0.5f * mass * radius * radius;
		}

		/// <summary>
		/// Thin ring about its axis: m r^2.
		/// </summary>
		public static float RingMomentOfInertia(float mass, float diameter)
		{
			float radius = diameter * 0.5f;
			return mass * radius * radius;
		}

		/// <summary>
		/// Crank arm turning about one end: a rod, m L^2 / 3.
		/// </summary>
		public static float CrankMomentOfInertia(float mass, float length)
		{
			return mass * length * length / 3f;
		}

		/// <summary>
		/// Piston driven by a crank of this length: its reciprocating mass, averaged over a turn,
		/// acts as m r^2 / 2 on the shaft.
		/// </summary>
		public static float PistonMomentOfInertia(float mass, float crankLength)
		{
			return 0.5f * mass * crankLength * crankLength;
		}
	}
}
