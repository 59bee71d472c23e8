/*
 * Stores one detector's tuning values and turns a target construct's true position into a noisy
 * detection on the observer's track. ProvideADetectionOnThisConstruct rejects NaN input and
 * derives range and bearing errors from these settings, the sensor's distance and a defence
 * strength. It adds normal noise through the static helpers and passes a pooled detection point to
 * the track held for that target.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Ftd.Constructs.Modules.Main.Detection;
using SeltaVel.Ftd.Constructs.Modules.Main.Detection.Tracking;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;

public class DetectionParametersAndMaths : PrototypeSystem
{
	public static ILocFile _locFile;
	
	static DetectionParametersAndMaths()
	{
		_locFile = Loc.GetFile("Detection_ParamsAndMaths");
	}
	
	public DetectionType DetectionType{ get; set; }
	
	public float RangeErrorFraction{ get; set; }
	public float BasicBearingError{ get; set; }
	public float BasicDetectionPeriod{ get; set; }
	
	[LocalVariableScraped( 2u, "###Detection_ParamsAndMaths.Attribute_TurnOnAndOff", "", "Turn the detector on and off" )]
	public Var<bool> OnOff{ get; set; } = new Var<bool>( true );
	
	public float ProcessingRequired{ get; set; } = 1f;
	
	public float InstrumentProbabilityFactor{ get; set; } = 1f;
	
	public DetectionParametersAndMaths( uint uniqueId ) : base( uniqueId )
	{
	}
	
	public static float CalculateRangingError( float actualRange, float error )
	{
		return actualRange + RandomFromDistribution.RandomNormalDistribution( 0f, error );
	}
	
	public static UnityEngine.Vector3 AdjustBearingForError( UnityEngine.Vector3 bearing, float errorAngle )
	{
		return RandomFromDistribution.RandomNormalDistributionOnSphere( bearing, errorAngle );
	}
	
	/// <summary>
	/// Zero while the cube root of smokeStrength times SmokeStrengthMultiplier is at or below 3,
	/// because Min then picks 1. Above that the result equals root / 3 - 1, so a root of 6 gives 1.
	/// Zero smoke gives 3 / 0, which is infinity, so Min picks 1 and the result is 0.
	/// </summary>
	public static float SmokeError( float smokeStrength )
	{
		return 1f / UnityEngine.Mathf.Min( 1f, 3f / UnityEngine.Mathf.Pow( smokeStrength * DetectionConstants.SmokeStrengthMultiplier, 0.333333343f ) ) - 1f;
	}
	
	public static float SmokeDetectionRange( float smokeStrength )
	{
		return DetectionConstants.SmokeVisibility * UnityEngine.Mathf.Pow( smokeStrength, 0.333333343f );
	}
	
	public void ProvideADetectionOnThisConstruct( IMainConstructBlock Us, IMainConstructBlock T, UnityEngine.Vector3 sensorPosition, float defenseStrength )
	{
		var theirPosition = T.PartPhysicsRestricted.TotalMassInterface.GCOM;
		var ourPosition = Us.PartPhysicsRestricted.TotalMassInterface.GCOM;
		var velocityVector = T.PartPhysicsRestricted.iVelocities.VelocityVector;
		
		// Any NaN input logs the four vectors and returns before a track is fetched or a pooled
		// point is acquired.
		if ( theirPosition.HasNan() || ourPosition.HasNan() || velocityVector.HasNan() || sensorPosition.HasNan() )
		{
			AdvLogger.LogError( string.Format( "NaN found in {0} | (theirPos = {1}) (ourPos = {2}) (theirVel = {3}) (sensorPosition = {4})",
								"ProvideADetectionOnThisConstruct",
								theirPosition,
								ourPosition,
								velocityVector,
								sensorPosition ) );
			return;
		}
		
		var GlobalVectorBetweenUs = theirPosition - ourPosition;
		float range = GlobalVectorBetweenUs.magnitude;
		var direction = GlobalVectorBetweenUs / range;
		var rangeFromSensor = ( theirPosition - sensorPosition ).magnitude;
		
		var trackCollection = Us.DetectionsRestricted.GetTrack( T );
		
		// Bearing error scales with the sensor's distance to the target relative to the
		// centre-of-mass range, so a sensor at half that range halves BasicBearingError.
		float bearingError = BasicBearingError * rangeFromSensor / range;
		float rangeError = RangeErrorFraction * rangeFromSensor + defenseStrength;
		
		// Defence widens the bearing error by the angle it subtends: strength 10 at range 1000
		// adds atan(0.01), about 0.57 degrees.
		if ( defenseStrength > 0 )
			bearingError += UnityEngine.Mathf.Atan( defenseStrength / range ) * UnityEngine.Mathf.Rad2Deg;
		
		// Converts the angular error into a sideways distance at the target: 1.5 degrees at range
		// 1000 gives about 26.2.
		float lateralError = UnityEngine.Mathf.Tan( bearingError * ( UnityEngine.Mathf.Deg2Rad ) ) * range;
		
		float rangeWithError = CalculateRangingError( range, rangeError );
		var unitVectorWithError = AdjustBearingForError( direction, bearingError );
		
		
		var detectionPoint = DetectionThread.DetectionPointPool.Acquire();
		
		// The last two arguments are reciprocal squared errors, so larger lateral or range errors
		// give smaller values.
		detectionPoint.Setup( T.UniqueId, unitVectorWithError, rangeWithError, ourPosition, theirPosition, DetectionType, 1f / ( lateralError * lateralError ), 1f / ( rangeError * rangeError ) );
		
		trackCollection.AddDetection( detectionPoint, DetectionType );
	}
	
	
}
