/*
 * Defines a laser range finder tracker built on AiTrackerComponent. It reports itself as visual
 * and laser, declares a range focus, and tightens the inherited parameters after base.ItemSet. Its
 * DetectionChance is all-or-nothing: certainty when the target shows any positive visible-band
 * range while the block is above water, and zero otherwise. The base class calls it only after
 * CheckTrack has passed. The flowdown error reports being underwater ahead of smoke obscuration.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;


public class AITracker : AiTrackerComponent
{
	public static ILocFile _locFile;

	protected override bool IsVisual
	{
		get
		{
			return true;
		}
	}

	/// <summary>
	/// Because this is true, AiTrackerComponent.CheckTrack fails when smoke between block and
	/// target exceeds LaserConstants.DetectionSmokeThreshold, and GetTechInfo adds the smoke
	/// statement.
	/// </summary>
	protected override bool IsLaser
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
			return TrackerFocus.Range;
		}
	}

	public override void ItemSet()
	{
		// Base runs first so the values below override whatever it sets.
		base.ItemSet();
		ParametersAndMaths.DetectionType = DetectionType.Tracking_Range_Finder;
		ParametersAndMaths.RangeErrorFraction = 0.001f;
		ParametersAndMaths.BasicBearingError = 1f;
		ParametersAndMaths.BasicDetectionPeriod = 0.0666666692f;
		ParametersAndMaths.ProcessingRequired = 0.1f;
	}

	public override BlockTechInfo GetTechInfo()
	{
		BlockTechInfo techInfo = base.GetTechInfo();
		techInfo.AddStatement(AITracker._locFile.Get("TechInfo_AboveWater", "Needs to be above water in order to function", true));
		return techInfo;
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial(UniqueTipType.Special, new ProTipSegment_TitleSubTitle(AITracker._locFile.Get("SpecialName", "Laser Range Finder", true), AITracker._locFile.Get("SpecialDescription", "Tracks already detected targets and provides very accurate range information", true)));
		if (IsDetectorUnderwater())
		{
			tip.Add<ProTipSegment_TextAdjustable>(new ProTipSegment_TextAdjustable(500, AITracker._locFile.Get("Tip_CannotFunctionBelowWater", "<!Cannot function below water!>", true)), Position.Bottom);
		}
	}

	/// <summary>
	/// For example, if AssessVisibleBandRange returns 0 or less, the result is Pdet(0); if it
	/// returns any positive value, such as 0.1, the result is Pdet(1).
	/// </summary>
	public override Pdet DetectionChance(MainConstruct target)
	{
		if (!IsDetectorAbovewater())
		{
			return new Pdet(0f);
		}
		Vector3 toTarget = target.CentreOfMass - GameWorldPosition;
		float magnitude = toTarget.magnitude;
		if (target.AssessVisibleBandRange(toTarget, false) > 0f)
		{
			return new Pdet(1f);
		}
		return new Pdet(0f);
	}

	public override string ErrorStringFlowdown
	{
		get
		{
			// Being underwater takes priority over smoke.
			if (IsDetectorUnderwater())
			{
				ILocFile locFile = AITracker._locFile;
				string tag = "Error_CannotFunctionUnderWater";
				string defaultLine = "<!Cannot function under water!>";
				bool report = true;
				return locFile.Get(tag, defaultLine, report);
			}
			// _hitSmokeLastTime holds the outcome of the most recent CheckTrack, so this message
			// can lag the current view until the next check.
			if (_hitSmokeLastTime)
			{
				ILocFile locFile = AITracker._locFile;
				string tag = "Error_Obscured";
				string defaultLine = "Obscured by smoke the last time it fired!";
				bool report = true;
				return locFile.Get(tag, defaultLine, report);
			}
			return "";
		}
	}

	static AITracker()
	{
		AITracker._locFile = Loc.GetFile("Detection_Tracker");
	}
}
