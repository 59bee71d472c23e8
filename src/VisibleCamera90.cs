/*
 * Configures a forward-facing visual camera with a 90 by 90 degree square-projection field of
 * regard. PerformDetection needs the camera switched on, above water and with an unobstructed
 * view, and it then requests enemies with the InFieldOfView requirement. Each enemy is assessed in
 * the visible band from its centre-of-mass direction and range and is registered when worth
 * adding. StateChanged keeps the camera in the construct's RetrorelectableParts list.
 */
using SeltaVel.Localisation;
using UnityEngine;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;

public class VisibleCamera90 : AiDetectionComponentCheckForwards
{
	public static ILocFile _locFile;
	
	static VisibleCamera90()
	{
		_locFile = Loc.GetFile("Detection_VisibleCamera90");
	}
	protected override bool IsVisual
	{
		get
		{
			return true;
		}
	}
	
	/// <summary>
	/// At 1, this is twice the all-round camera's 0.5.
	/// </summary>
	protected override float PassiveMissileDetectionFactor
	{
		get
		{
			return 1;
		}
	}
	
	
	/// <summary>
	/// These values fall between the all-round camera and the tracker: range fraction 0.1, bearing
	/// 0.2, period 0.05, processing 2.
	/// </summary>
	public override void ItemSet()
	{
		base.ItemSet();
		ParametersAndMaths.DetectionType = DetectionType.Visual_Camera;
		ParametersAndMaths.RangeErrorFraction = 0.1f;
		ParametersAndMaths.BasicBearingError = 0.2f;
		ParametersAndMaths.BasicDetectionPeriod = 0.05f;
		ParametersAndMaths.ProcessingRequired = 2;
	}
	
	public override DetectionFieldOfRegard GetFieldOfRegardInfo()
	{
		return new DetectionFieldOfRegard( GameWorldPosition, GameWorldRotation, ParametersAndMaths.DetectionType, DetectionFieldOfRegardType.SquareProjection ) { HorizontalFieldAngle = 90, VerticalFieldAngle = 90 };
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
		tip.SetSpecial( UniqueTipType.Instructional, new ProTipSegment_TitleSubTitle( _locFile.Get("SpecialName", "Visual Camera"), _locFile.Get("SpecialDescription", "Searches for above water targets in a 90 degree forward direction") ) );
		if ( IsDetectorUnderwater() )
		{
			tip.Add( new ProTipSegment_TextAdjustable( 500, _locFile.Get("Tip_CannotFunctionBelowWater", "<!Cannot function below water!>") ) );
		}
	}
	
	public override BlockTechInfo GetTechInfo()
	{
		return base.GetTechInfo().AddStatement( _locFile.Get("TechInfo_AboveWater", "Needs to be above water in order to function") );
	}
	
	public override void PerformDetection()
	{
		if ( ParametersAndMaths.OnOff )
		{
			// Being below water or having an obstructed view each skips the whole pass, so no
			// detection is made that tick.
			if ( IsDetectorAbovewater() && viewObstructed == false )
			{
				// Unlike the all-round camera, candidates are requested with the InFieldOfView
				// requirement.
				RunEachEnemyThroughTheDetectionCode( DetectionCheckRequirements.InFieldOfView );
			}
		}
	}
	
	/// <summary>
	/// Block direction and range are unused; only the centre-of-mass values reach
	/// AssessVisibleBand.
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
