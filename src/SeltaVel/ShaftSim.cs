using System;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Planets;

namespace SeltaVel
{
	public class ShaftSim
	{
		public float Mass { get; set; }
		public float Diameter { get; set; }

		// Derived
		public float FrictionCoefficient { get; set; } = 1.0f;
		public bool Valid { get; protected set; }

        // Get/Set Properties pretending to be values is bad you will end up with the wrong energy left over after
        // a doing a read and set, i.e. energy += energyLost
        // Should call 
        // Energy -= energyLost
		public virtual float Energy { get; set; }
		public float MomentOfInertia { get; set; }
		public float Frequency => FrequencyRad / (float)(2 * Math.PI);
		/// <summary>
		/// Speed is derived from stored energy each read, so changing MomentOfInertia changes speed
		/// at the same energy.
		/// </summary>
		public float FrequencyRad => EnergyConst.AngularSpeedFromEnergy(Energy, MomentOfInertia);
		public float FrequencyDeg => FrequencyRad * (180 / (float)Math.PI);

        public virtual void FixedUpdate(ITimeStep ts)
		{
		    if (!Valid)
                return;

            // Friction is a per-second decay factor raised to the step length, so the loss does
            // not depend on the step size. Example: 0.9 over 0.5 s keeps about 94.9% of the
            // energy. The default of 1 means no loss.
            Energy *= UnityEngine.Mathf.Pow(FrictionCoefficient, ts.DeltaTime);
        }

		// must be called before first use
		public virtual void SizeUpdated()
		{			
			// An infinite Diameter here is the ClearSize sentinel, meaning no parts were added.
			// The unit fallbacks keep the frequency maths defined while Valid is false.
			if (float.IsInfinity(Diameter) || Mass <= 0 || MomentOfInertia <= 0)
			{
				Valid = false;
				
				Diameter = 1;
				Mass = 1;
				MomentOfInertia = 1;
				
				return;
			}

			Valid = true;
		}
		
		public void AddDisk(float mass, float diameter)
		{
			// Masses passed in are scaled by 1000 before being added, so Mass and inertia are kept
			// in the scaled unit.
			mass *= 1000;
			
			Mass += mass;
			MomentOfInertia += EnergyConst.DiskMomentOfInertia(mass, diameter);
		}
		
		/// <summary>
		/// Uses the shaft's own Diameter, so it must be set first; after ClearSize it is infinity.
		/// </summary>
		public void AddDisk(float mass)
		{
			mass *= 1000;
			
			Mass += mass;
			MomentOfInertia += EnergyConst.DiskMomentOfInertia(mass, Diameter);
		}
		
		public void AddRing(float mass, float diameter)
		{
			mass *= 1000;
			
			Mass += mass;
			MomentOfInertia += EnergyConst.RingMomentOfInertia(mass, diameter);
		}

		public void AddCrank(float mass, float length)
		{
			mass *= 1000;

			Mass += mass;
			MomentOfInertia += EnergyConst.CrankMomentOfInertia(mass, length);
		}

		public void AddPiston(float mass, float crankLength)
		{
			mass *= 1000;

			Mass += mass;
			MomentOfInertia += EnergyConst.PistonMomentOfInertia(mass, crankLength);
		}

		/// <summary>
		/// Resets to the unsized state that SizeUpdated marks invalid; parts are then added onto
		/// Mass and MomentOfInertia, which start from zero.
		/// </summary>
		public virtual void ClearSize()
		{
            Diameter = Single.PositiveInfinity;
            Mass = 0;
            FrictionCoefficient = 1f;
            Valid = false;
            MomentOfInertia = 0;
		}

        // Static function to calculate friction for a cylinder from some attributes, useful for conduits
        // to recreate this calculation without constructing the object itself
        public static float CalculateFriction(float mass, Vector3i LP, IAllConstructBlock C)
        {
            // Gravity is taken at the block's world altitude, so the same mass gives less friction
            // where gravity is weaker.
            float g = (float) Planet.i.World.Physics.GetGravityForAltitude(C.SafeLocalToGlobal(LP).y).MetersPerSecondSquared;
            float W = g * mass;
		
		    // Example: mass 1000 at g 9.81 gives 0.00981.
		    return 0.000001f * W;
        }
	}
}
