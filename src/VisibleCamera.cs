/*
 * Configures a steerable visual tracker that focuses on bearing and works only above water.
 * ItemSet gives it a fine bearing error and a short detection period. StateChanged keeps it in the
 * construct's RetrorelectableParts list, and DetectionChance gives a target's visible-band
 * detection probability.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class VisibleCamera : AiTrackerWithAzAndElDrive
{
	public static ILocFile _locFile;
	
	static VisibleCamera()
	{
		_locFile = Loc.GetFile("Detection_VisibleCamera");
	}
	protected override bool IsVisual
	{
		get
		{
			return true;
		}
	}
	
	public override TrackerFocus Focus
	{
		get
		{
			return TrackerFocus.Bearing;
		}
	}
	
	
	/// <summary>
	/// InstrumentProbabilityFactor is not set here, so it keeps its default of 1 unless
	/// base.ItemSet changes it.
	/// </summary>
	public override void ItemSet()
	{
		base.ItemSet();
		
		ParametersAndMaths.DetectionType = DetectionType.Tracking_Visual_Camera;
		ParametersAndMaths.RangeErrorFraction = 0.08f;
		ParametersAndMaths.BasicBearingError = 0.1f;
		ParametersAndMaths.BasicDetectionPeriod = 0.04f;
		ParametersAndMaths.ProcessingRequired = 1;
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
		tip.SetSpecial( UniqueTipType.Instructional, new ProTipSegment_TitleSubTitle( _locFile.Get("SpecialName", "Visual Camera"), _locFile.Get("SpecialDescription", "Searches for above water targets") ) );
		// The below-water warning line is added only while the detector is underwater.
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
	/// Returns zero probability when the detector is not above water. Otherwise it normalises the
	/// vector to the target's centre of mass by its length and passes the direction and range to
	/// AssessVisibleBand.
	/// </summary>
	public override Pdet DetectionChance( MainConstruct target )
	{
		if ( !IsDetectorAbovewater() )
			return new Pdet( 0 );
		
		UnityEngine.Vector3 between = target.CentreOfMass - GameWorldPosition;
		float range = between.magnitude;
		
		return target.AssessVisibleBand( between / range, range, ParametersAndMaths.InstrumentProbabilityFactor );
	}
}
