/*
 * Configures a missile radar buoy holder as an active radar detector and runs its detection pass.
 * PerformDetection proceeds only when the holder is switched on, running, and its buoy is active
 * and not jammed. Each enemy then gets an active radar assessment from its centre-of-mass
 * direction and range, and targets worth adding are registered. The holder also keeps itself in
 * the construct's radar buoy holder list and reports an underwater error.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class RadarBuoyHolder : BuoyHolder
{
	public static ILocFile _locFile;
	
	static RadarBuoyHolder()
	{
		_locFile = Loc.GetFile("Detection_BuoyHolder_Radar");
	}
	
	protected override GameObject GetTheBuoyGameObject()
	{
		return R_Missiles.missileRadarBuoy.InstantiateACopy(GameWorldPosition, GameWorldRotation).gameObject;
	}
	
	
	/// <summary>
	/// These values are set after base.ItemSet, so they replace any set there.
	/// </summary>
	public override void ItemSet()
	{
		base.ItemSet();
		
		ParametersAndMaths.DetectionType = DetectionType.Active_Radar;
		ParametersAndMaths.BasicBearingError = 1.5f;
		ParametersAndMaths.RangeErrorFraction = 0.01f;
		ParametersAndMaths.BasicDetectionPeriod = 0.125f;
		ParametersAndMaths.ProcessingRequired = 3f;
		ParametersAndMaths.InstrumentProbabilityFactor = 0.75f;
	}
	
	public override DetectionFieldOfRegard GetFieldOfRegardInfo()
	{
		return new DetectionFieldOfRegard( GameWorldPosition, GameWorldRotation, ParametersAndMaths.DetectionType, DetectionFieldOfRegardType.None );
	}
	
	public override void PerformDetection()
	{
		if ( ParametersAndMaths.OnOff )
		{
			if ( IsRunning )
			{
				if ( Buoy.IsActive() && !IsJammed() )
				{
					RunEachEnemyThroughTheDetectionCode( DetectionCheckRequirements.None );
				}
			}
		}
	}
	
	/// <summary>
	/// The requirements, observer position and block-based direction and range are ignored; only
	/// the centre-of-mass values feed the assessment.
	/// </summary>
	protected override void RequirementsChecking( DetectionCheckRequirements requirements, IMainConstructBlock C, UnityEngine.Vector3 ourP, UnityEngine.Vector3 enemyCom, UnityEngine.Vector3 directionToEnemyCom, float rangeToEnemyCom, UnityEngine.Vector3 directionToEnemyBlock, float rangeToEnemyBlock )
	{
		Pdet pdet = C.AssessActiveRadar( directionToEnemyCom, rangeToEnemyCom, ParametersAndMaths.InstrumentProbabilityFactor );
		
		if ( pdet.WorthAdding )
		{
			RegisterTargetAsDetectable( C, pdet );
		}
	}
	
	/// <summary>
	/// Add and Remove pair with availability changes, so the list follows which holders the
	/// construct can use.
	/// </summary>
	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		
			if(change.IsAvailableToConstruct)
			{
				MainConstruct.iBlockTypeStorage.RadarBuoyHolders.Add(this);
			}
			else if(change.IsLostToConstructOrConstructLost)
			{
				MainConstruct.iBlockTypeStorage.RadarBuoyHolders.Remove(this);
			}
	}
	
	
	public override string ErrorStringFlowdown
	{
		get
		{
			var v = base.ErrorStringFlowdown;
			
			// A base error always takes precedence. Otherwise a running buoy whose sensor is below
			// y = -0.5 reports as underwater.
			if ( v == "" )
			{
				if ( IsRunning && PositionOfSensor.y < - 0.5f )
				{
					return _locFile.Get("Error_BuoyUnderwater", "Buoy underwater and disabled");
				}
				else
					return "";
			}
			else
				return v;
		}
	}
	
	protected override void AppendToolTip( ProTip tip )
	{
		base.AppendToolTip( tip );
		tip.SetSpecial( UniqueTipType.Instructional, new ProTipSegment_TitleSubTitle( _locFile.Get("SpecialName", "Missile Radar Buoy Holder"), _locFile.Get("SpecialDescription", "Holds one radar buoy for attaching to a missile. Each of these components you have allows you to fire one radar buoy.") ) );
	}
}
