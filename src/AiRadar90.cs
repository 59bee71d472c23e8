/*
 * Defines a forward-looking active radar with a 90 by 90 degree square-projection field of regard.
 * PerformDetection runs only when the radar is switched on, above water and viewObstructed is
 * false. It asks the base loop to pass only enemies inside the field of view to
 * RunDetectionOnThisVehicle, which scores them with the same active radar assessment that AIRadar
 * uses. Radar-list registration, tech info and tooltip follow AIRadar's pattern, but the flowdown
 * error gives the base class message first.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;


public class AiRadar90 : AiDetectionComponentCheckForwards
{
	public static ILocFile _locFile;

	/// <summary>
	/// Returns 1, twice AIRadar's factor.
	/// </summary>
	protected override float ActiveMunitionDetectionFactor
	{
		get
		{
			return 1f;
		}
	}

	public override DetectionFieldOfRegard GetFieldOfRegardInfo()
	{
		// The square projection is centred on the block's own rotation, so the 90 degree window
		// turns with the block.
		return new DetectionFieldOfRegard(GameWorldPosition, GameWorldRotation, ParametersAndMaths.DetectionType, DetectionFieldOfRegardType.SquareProjection)
		{
			HorizontalFieldAngle = 90f,
			VerticalFieldAngle = 90f
		};
	}

	/// <summary>
	/// Compared with AIRadar's 0.125 period, 1.5 bearing error, 0.006 range fraction and 2
	/// processing, this radar is faster and more accurate and needs half the processing.
	/// </summary>
	public override void ItemSet()
	{
		ParametersAndMaths.BasicDetectionPeriod = 0.0666666692f;
		ParametersAndMaths.BasicBearingError = 1f;
		ParametersAndMaths.RangeErrorFraction = 0.004f;
		ParametersAndMaths.DetectionType = DetectionType.Active_Radar;
		ParametersAndMaths.ProcessingRequired = 1f;
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (change.IsAvailableToConstruct)
		{
			MainConstruct.iBlockTypeStorage.Radars.Add(this);
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			MainConstruct.iBlockTypeStorage.Radars.Remove(this);
		}
	}

	public override BlockTechInfo GetTechInfo()
	{
		BlockTechInfo techInfo = base.GetTechInfo();
		techInfo.AddStatement(AiRadar90._locFile.Get("TechInfo_AboveWater", "Needs to be above water in order to function", true));
		return techInfo;
	}

	public override void PerformDetection()
	{
		if (!ParametersAndMaths.OnOff)
		{
			return;
		}
		// Even above water, a true viewObstructed skips the whole cycle.
		if (IsDetectorAbovewater() && viewObstructed == false)
		{
			// InFieldOfView has the base loop filter out enemies outside the 90 by 90 window
			// before RunDetectionOnThisVehicle is called.
			RunEachEnemyThroughTheDetectionCode(DetectionCheckRequirements.InFieldOfView);
		}
	}

	protected override void RunDetectionOnThisVehicle(IMainConstructBlock C, Vector3 dirNormToCom, float rangeToCom, Vector3 dirNormToBlock, float rangeToBlock)
	{
		Pdet pdet = C.AssessActiveRadar(dirNormToCom, rangeToCom, ParametersAndMaths.InstrumentProbabilityFactor);
		if (pdet.WorthAdding)
		{
			RegisterTargetAsDetectable(C, pdet);
		}
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial(UniqueTipType.Special, new ProTipSegment_TitleSubTitle(AiRadar90._locFile.Get("SpecialName", "Active Radar", true), AiRadar90._locFile.Get("SpecialDescription", "Searches for above water targets in a 90 degree forward direction", true)));
		if (IsDetectorUnderwater())
		{
			tip.Add<ProTipSegment_TextAdjustable>(new ProTipSegment_TextAdjustable(500, AiRadar90._locFile.Get("Tip_CannotFunctionBelowWater", "<!Cannot function below water!>", true)), Position.Bottom);
		}
	}

	public override string ErrorStringFlowdown
	{
		get
		{
			// Any non-empty base message wins, so the underwater text appears only when the base
			// has nothing to report. The base getter is evaluated a second time to return it.
			if (base.ErrorStringFlowdown != "")
			{
				return base.ErrorStringFlowdown;
			}
			if (!IsDetectorUnderwater())
			{
				return "";
			}
			ILocFile locFile = AiRadar90._locFile;
			string tag = "Error_CannotFunctionUnderWater";
			string defaultLine = "<!Cannot function under water!>";
			bool report = true;
			return locFile.Get(tag, defaultLine, report);
		}
	}

	static AiRadar90()
	{
		// Uses its own "Detection_Radar90" file rather than sharing AIRadar's.
		AiRadar90._locFile = Loc.GetFile("Detection_Radar90");
	}
}
