/*
 * Defines a steerable tracking radar. It inherits single-target handling, track checks and the
 * azimuth and elevation drive from AiTrackerWithAzAndElDrive. DetectionChance scores the
 * handed-over construct with the active radar assessment along the line from the block to the
 * target's centre of mass, and returns zero when the block is not above water. Like the search
 * radars, it registers in the construct's radar list, and it declares a range focus for tracker
 * assignment.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;


public class AiRadarGimbal : AiTrackerWithAzAndElDrive
{
	public static ILocFile _locFile;

	public override TrackerFocus Focus
	{
		get
		{
			return TrackerFocus.Range;
		}
	}

	public override void ItemSet()
	{
		// Sets every parameter here without calling base.ItemSet. Its 0.5 bearing error is the
		// smallest of the detectors in this set.
		ParametersAndMaths.BasicDetectionPeriod = 0.05f;
		ParametersAndMaths.BasicBearingError = 0.5f;
		ParametersAndMaths.RangeErrorFraction = 0.002f;
		ParametersAndMaths.DetectionType = DetectionType.Tracking_Radar;
		ParametersAndMaths.ProcessingRequired = 0.5f;
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		// Same add and remove pairing as the search radars, so trackers of this kind are counted
		// among the construct's radars.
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
		techInfo.AddStatement(AiRadarGimbal._locFile.Get("TechInfo_AboveWater", "Needs to be above water in order to function", true));
		return techInfo;
	}

	public override Pdet DetectionChance(MainConstruct target)
	{
		if (!IsDetectorAbovewater())
		{
			return new Pdet(0f);
		}
		// Dividing the offset by its length gives the unit direction; for example, an offset of
		// (0, 0, 300) yields direction (0, 0, 1) and range 300.
		Vector3 toTarget = target.CentreOfMass - GameWorldPosition;
		float magnitude = toTarget.magnitude;
		return target.AssessActiveRadar(toTarget / magnitude, magnitude, ParametersAndMaths.InstrumentProbabilityFactor);
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial(UniqueTipType.Special, new ProTipSegment_TitleSubTitle(AiRadarGimbal._locFile.Get("SpecialName", "Active Radar Gimbal", true), AiRadarGimbal._locFile.Get("SpecialDescription", "Searches for above water targets with clear line of sight", true)));
		if (IsDetectorUnderwater())
		{
			tip.Add<ProTipSegment_TextAdjustable>(new ProTipSegment_TextAdjustable(500, AiRadarGimbal._locFile.Get("Tip_CannotFunctionBelowWater", "<!Cannot function below water!>", true)), Position.Bottom);
		}
	}

	public override string ErrorStringFlowdown
	{
		get
		{
			// An empty string means no error. This class adds only the underwater message on top
			// of the tracker base.
			if (!IsDetectorUnderwater())
			{
				return "";
			}
			ILocFile locFile = AiRadarGimbal._locFile;
			string tag = "Error_CannotFunctionUnderWater";
			string defaultLine = "<!Cannot function under water!>";
			bool report = true;
			return locFile.Get(tag, defaultLine, report);
		}
	}

	static AiRadarGimbal()
	{
		AiRadarGimbal._locFile = Loc.GetFile("Detection_RadarGimbal");
	}
}
