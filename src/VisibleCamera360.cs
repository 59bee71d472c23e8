/*
 * Configures an all-round visual camera with a spherical field of regard of 360 by 180 degrees and
 * a passive missile detection factor of 0.5. PerformDetection runs only when the camera is
 * switched on and above water, and it applies no field-of-view requirement. Each enemy is assessed
 * in the visible band from its centre-of-mass direction and range, and targets worth adding are
 * registered. StateChanged keeps the camera in the construct's RetrorelectableParts list.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class VisibleCamera360 : AiDetectionComponentCheckSphere
{
	public static ILocFile _locFile;
	
	static VisibleCamera360()
	{
		_locFile = Loc.GetFile("Detection_VisibleCamera360");
	}
	
	protected override bool IsVisual
	{
		get
		{
			return true;
		}
	}
	
	/// <summary>
	/// At 0.5, this is half the factor of the forward 90-degree camera.
	/// </summary>
	protected override float PassiveMissileDetectionFactor
	{
		get
		{
			return 0.5f;
		}
	}
	
	/// <summary>
	/// Errors and processing are coarser than the forward camera's: range fraction 0.125, bearing
	/// 0.3, period 0.1, processing 3.
	/// </summary>
	public override void ItemSet()
	{
		base.ItemSet();
		
		ParametersAndMaths.DetectionType = DetectionType.Visual_Camera;
		ParametersAndMaths.RangeErrorFraction = 0.125f;
		ParametersAndMaths.BasicBearingError = 0.3f;
		ParametersAndMaths.BasicDetectionPeriod = 0.1f;
		ParametersAndMaths.ProcessingRequired = 3;
	}
	
	public override DetectionFieldOfRegard GetFieldOfRegardInfo()
	{
		return new DetectionFieldOfRegard( GameWorldPosition, GameWorldRotation, ParametersAndMaths.DetectionType, DetectionFieldOfRegardType.Spherical ) { HorizontalFieldAngle = 360, VerticalFieldAngle = 180 };
	}
	
	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		
			if(change.IsAvailableToConstruct)
			{
	MainConstruct.iBlockTypeStorage.RetrorelectableParts.Add(this);
			}
			else if(change.IsLostToConstructOrConstructLost)
			{
	MainConstruct.iBlockTypeStorage.RetrorelectableParts.Remove(this);
			}
	}
	
	
	
	protected override void AppendToolTip( ProTip tip )
	{
		base.AppendToolTip( tip );
		tip.SetSpecial( UniqueTipType.Instructional, new ProTipSegment_TitleSubTitle( _locFile.Get("SpecialName", "Visual Camera"), _locFile.Get("SpecialDescription", "Searches for above water targets in all directions except down") ) );
		if ( IsDetectorUnderwater() )
		{
			tip.Add( new ProTipSegment_TextAdjustable( 500, _locFile.Get("Tip_CannotFunctionBelowWater", "<!Cannot function below water!>") ) );
		}
	}
	
	public override BlockTechInfo GetTechInfo()
	{
		return base.GetTechInfo().AddStatement( _locFile.Get("TechInfo_AboveWater", "Needs to be above water in order to function") );
	}
	
	/// <summary>
	/// DetectionCheckRequirements.None means enemies are not filtered by field of view before
	/// RunDetectionOnThisVehicle.
	/// </summary>
	public override void PerformDetection()
	{
		if ( ParametersAndMaths.OnOff )
		{
			if ( IsDetectorAbovewater() )
			{
				RunEachEnemyThroughTheDetectionCode( DetectionCheckRequirements.None );
			}
		}
	}
	
	/// <summary>
	/// Block direction and range are unused; only the centre-of-mass values and
	/// InstrumentProbabilityFactor reach AssessVisibleBand.
	/// </summary>
	protected override void RunDetectionOnThisVehicle( IMainConstructBlock C, UnityEngine.Vector3 directionToEnemyCom, float rangeToEnemyCom, UnityEngine.Vector3 directionToEnemyBlock, float rangeToEnemyBlock )
	{
		Pdet pdet = C.AssessVisibleBand( directionToEnemyCom, rangeToEnemyCom, ParametersAndMaths.InstrumentProbabilityFactor );
		if ( pdet.WorthAdding )
		{
			RegisterTargetAsDetectable( C, pdet );
		}
	}
}
