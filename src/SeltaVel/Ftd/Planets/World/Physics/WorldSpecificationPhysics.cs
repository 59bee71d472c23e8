/*
 * Models altitude effects on a flat world. Air density and a gravity factor each fall off with
 * height, linearly or exponentially, and gravity returns in a band above SpaceRestarts. The
 * exponential coefficients are computed on first use and cached in fields holding -1 until then.
 * Changed resets them to -1, and it must be called after the altitude band properties change or
 * the old coefficient stays in use.
 */
using System.Linq;
using System.Linq;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.Ballistics.External;
using SeltaVel.Core.Units;


namespace SeltaVel.Ftd.Planets.World.Physics
{
	public class WorldSpecificationPhysics : IPlanetConstants, IGravity
	{
		public WorldSpecificationPhysics()
		{
			SpaceBegins = 500;
			SpaceEnds = 900;
			AirDensityBeings = 300;
			AirDensityEnds = 500;
			WaterLevel = 0;
			WindDirectionAndMagnitude = UnityEngine.Vector3.forward;
			SpaceFallOffMode = FallOffMode.Linear;
			AirDensityFallOffMode = FallOffMode.Linear;
			SpaceRestarts = 1800f;
			SpaceIsFullAgain = 2500f;
		}

		private float SpaceExponentialDecay = -1f;
		private float AirDensityExponentialDecay = -1f;

		public float SpaceBegins { get; set; }

		public float SpaceEnds { get; set; }

		public float SpaceRestarts { get; set; }

		public float SpaceIsFullAgain { get; set; }

		public FallOffMode SpaceFallOffMode { get; set; }

		public float AirDensityBeings { get; set; }

		public float AirDensityEnds { get; set; }

		public FallOffMode AirDensityFallOffMode { get; set; }

		public float WaterLevel { get; set; }

		public UnityEngine.Vector3 WindDirectionAndMagnitude { get; set; }

		[Newtonsoft.Json.JsonIgnore]
		public UnityEngine.Vector3 WindDirection
		{
			get
			{
				return WindDirectionAndMagnitude.normalized;
			}
		}


		public SeltaVel.Core.Units.Acceleration GravityConstant 
		{
			get; private set;		
		} = new SeltaVel.Core.Units.Acceleration(9.81);

		public ForcePerVolume BuoyancyUpForcePerVolume 
		{
			get; private set;
	   	} = new SeltaVel.Core.Units.ForcePerVolume(1);

		/// <summary>
		/// Always true, so PlanetSurfaceYAdjust returns 0 and GetRadiusData reports a flat world.
		/// </summary>
		public bool FlatWorld
		{
			get
			{
				return true;
			}
		}

		public float SensibleMinimumAltitude 
		{
			get; private set;
	   	} = 0;

		public float VisibleRadiusMaximum 
		{
			get; private set;
	   	} = 1000;


		public void Changed()
		{
			SpaceExponentialDecay = -1;
			AirDensityExponentialDecay = -1;
		}

		public string PlanetName
		{
			get; private set;
		} = "Planet";

		public SeltaVel.Core.Types.Vector3d PlanetCentre
		{
			get;
			set;
		} = SeltaVel.Core.Types.Vector3d.Zero;


		public float PlanetRadius
		{
			get;
			set;
		} = 10000;

		public float HorizonHeight {
			get;
			set;
        } = 400;


		public float HorizonDiameter
		{
			get;
			set;
		} = 7500;

		public PlanetRadiusData GetRadiusData()
		{
			return new PlanetRadiusData(PlanetRadius, FlatWorld);
		}

		/// <summary>
		/// Linear example with the defaults 300 and 500: altitude 400 gives 1 - 100 / 200 = 0.5,
		/// and 600 gives -0.5, which is clamped to 0. At or below AirDensityBeings the density is 1
		/// in both modes.
		/// </summary>
		public float GetAirDensityForAltitude(float alt)
		{
			if (AirDensityFallOffMode == FallOffMode.Linear)
			{
				if (alt > AirDensityBeings)
				{
					alt -= AirDensityBeings;
					alt /= (AirDensityEnds - AirDensityBeings);

					alt = 1 - alt;
				}
				else
				{
					return 1;
				}

				return UnityEngine.Mathf.Clamp01(alt);
			}
			else
			{
				
				if (AirDensityExponentialDecay == -1)
				{
					// Computed from 0.01 and the band width, then reused until Changed resets it.
					AirDensityExponentialDecay = Attenuation.PositiveExponentialDecayCoefficientAssociatedWithYAtX(0.01f, (AirDensityEnds - AirDensityBeings));
				}

				

				if (alt > AirDensityBeings)
				{
					alt -= AirDensityBeings;

					return UnityEngine.Mathf.Exp(-AirDensityExponentialDecay * alt);
				}
				else
				{
					return 1;
				}
			}
		}

		public float GetAtmosphericAttenuation()
		{
			return 0.2f;
		}

		public SeltaVel.Core.Units.Acceleration GetGravityForAltitude(float alt)
		{
			return GetGravityFactorForAltitude(alt) * GravityConstant;
		}

		public float PlanetSurfaceYAdjust(UnityEngine.Vector3 pnt)
		{
			if (FlatWorld)
			{
				return 0;
			}
			else
			{
				// Horizontal distance from the origin; the result is how far a sphere of
				// PlanetRadius lies below the plane there, e.g. radius 10000 and distance 6000
				// give 8000 - 10000 = -2000.
				float l = UnityEngine.Mathf.Sqrt(pnt.x * pnt.x + pnt.z * pnt.z);

				return UnityEngine.Mathf.Sqrt(PlanetRadius * PlanetRadius - l * l) - PlanetRadius;

			}
		}

		public float GetGravityFactorForAltitude(float alt)
		{
			// Checked before the fall-off mode, so in both modes gravity returns linearly above
			// SpaceRestarts. With the defaults 1800 and 2500, altitude 2150 gives 350 / 700 = 0.5,
			// and past 2500 the factor exceeds 1 with no clamp.
			if (alt > SpaceRestarts)
			{
				alt -= SpaceRestarts;
				alt /= (SpaceIsFullAgain - SpaceRestarts);
				return alt;
			}
			else if (SpaceFallOffMode == FallOffMode.Linear)
			{


				// Example with the defaults 500 and 900: altitude 700 gives 1 - 0.5 = 0.5. Min
				// caps the fraction, so the factor stays 0 from 900 up to SpaceRestarts.
				if (alt < SpaceBegins)
				{
					return 1;
				}
				else
				{
					alt -= SpaceBegins;
					alt /= (SpaceEnds - SpaceBegins);
					alt = UnityEngine.Mathf.Min(alt, 1);
					return 1 - alt;
				}
			}
			else
			{
				if (alt < SpaceBegins)
				{
					return 1;
				}
				else
				{
					if (SpaceExponentialDecay == -1)
					{
						SpaceExponentialDecay = Attenuation.PositiveExponentialDecayCoefficientAssociatedWithYAtX(0.01f, (SpaceEnds - SpaceBegins));
					}

					alt -= SpaceBegins;

					// In this mode the factor only approaches 0 and never reaches it before
					// SpaceRestarts takes over.
					return UnityEngine.Mathf.Exp(-SpaceExponentialDecay * alt);
				}
			}
		}
    }
}
