using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Ftd.BasicResources.Resources.Distribution;
using SeltaVel.Ftd.Detection.Datas;


/// <summary>
/// Base for trackers: they cannot find targets themselves and only confirm one assigned through
/// TrackThis.
/// </summary>
public abstract class AiTrackerComponent : AiDetectionComponent
{
	public static ILocFile _locFile;

	protected TargetObject TO = null;

	protected bool _hitSmokeLastTime = false;

	public abstract Pdet DetectionChance(MainConstruct target);

	public virtual TrackerFocus Focus => TrackerFocus.None;

	public void TrackThis(TargetObject TO)
	{
		this.TO = TO;
	}

	public void ClearTarget()
	{
		TO = null;
	}

	public bool HasTarget()
	{
		return TO != null;
	}

	public bool CanYouTrackThis(TargetObject TO)
	{
		// The short circuit means DetectionChance only runs after a passing track check. TO.C is
		// cast to MainConstruct and may give null for other targetable types.
		return CheckTrack(TO) && TO.C.GetTargetableType() == enumTargetableType.Constructable && DetectionChance(TO.C as MainConstruct).WorthAdding;
	}

	/// <summary>
	/// Runs in order: power, target validity, line of sight, smoke, then field of regard. Each
	/// earlier failure skips the later checks.
	/// </summary>
	public bool CheckTrack(TargetObject to)
	{
		// return false if the component is off
		if (!ParametersAndMaths.OnOff)
			return false;

		// returns false if a targetobject is not valid
		_hitSmokeLastTime = false;
		if (to != null && to.IsAimPointValid())
		{
			// the component position, offset along its up axis
			Vector3 vComponentPos = GameWorldPosition + GameWorldUp * item.SizeInfo.SizePos.z;
			// returns false if there is anything else at all in the way
			if (LineOfSightObstructed(vComponentPos, to.GetTargetCom() - GameWorldPosition))
				return false;
			// or, if it is a laser and we have direct smoke over the threshold, returns false with a _hitSmokeLastTime flag
			if (IsLaser)
			{
				// Smoke is measured from GameWorldPosition, not from the raised position used for
				// line of sight.
				if (LaserDamageHelper.TotalSmokeBetweenPoints(GameWorldPosition, to.GetTargetCom(), GetTeam()) > LaserConstants.DetectionSmokeThreshold)
				{
					_hitSmokeLastTime = true;
					return false;
				}
			}

			// otherwise check the field of regard
			TargetObject temp = TO;
			TO = to;
			var isInFieldOfView = GetFieldOfRegardInfo().IsInFieldOfView(to.C.CentreOfMass);
			TO = temp;
			return isInFieldOfView;
		}
		// invalid target? Return false
		else
		{
			return false;
		}
	}

	public override void PerformDetection()
	{
		if (!ParametersAndMaths.OnOff)
		{
			return;
		}
		// Only constructables are registered; other targetable types pass the track check but add
		// no detection.
		if (CheckTrack(TO) && TO.C.GetTargetableType() == enumTargetableType.Constructable)
		{
			MainConstruct mainConstruct = TO.C as MainConstruct;
			Pdet detectionChance = DetectionChance(mainConstruct);
			if (detectionChance.WorthAdding)
			{
				RegisterTargetAsDetectable(mainConstruct, detectionChance);
			}
		}
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		if (TO != null && !TO.IsNull())
		{
			bool flag = CheckTrack(TO);
			ILocFile locFile = AiTrackerComponent._locFile;
			string tag = "Tip_Tracking";
			string defaultLine = "Tracking {0} (and is currently {1})";
			object[] objArray = new object[] { TO.C.GetName(), (!flag ? AiTrackerComponent._locFile.Get("Tip_Struggling", "Struggling to accept the target handover", true) : AiTrackerComponent._locFile.Get("Tip_Locked", "Locked on!", true)) };
			tip.Add<ProTipSegment_TextAdjustable>(new ProTipSegment_TextAdjustable(500, locFile.Format(tag, defaultLine, objArray)), Position.Bottom);
			if (_hitSmokeLastTime)
			{
				ILocFile locFile1 = AiTrackerComponent._locFile;
				string tag1 = "Tip_BeamWasObscured";
				string defaultLine1 = "<!The laser beam was obscurred by smoke the last time it was fired!>";
				bool report = true;
				tip.Add<ProTipSegment_TextAdjustable>(new ProTipSegment_TextAdjustable(500, locFile1.Get(tag1, defaultLine1, report)), Position.Bottom);
			}
		}
		else
		{
			ILocFile locFile2 = AiTrackerComponent._locFile;
			string tag2 = "Tip_TrackingNothing";
			string defaultLine2 = "Tracking nothing";
			bool report1 = true;
			tip.Add<ProTipSegment_TextAdjustable>(new ProTipSegment_TextAdjustable(500, locFile2.Get(tag2, defaultLine2, report1)), Position.Bottom);
		}
	}

	public override void FeelerFlowDown(AiFeeler feeler)
	{
		base.FeelerFlowDown(feeler);
		// Each tracker registers itself with its governing block so it can be assigned targets.
		Node.GoverningBlock.TrackerManagement.AddTracker(this);
	}

	public override BlockTechInfo GetTechInfo()
	{
		BlockTechInfo techInfo = base.GetTechInfo();
		ILocFile locFile = AiTrackerComponent._locFile;
		string tag = "TechInfo_TrackingComponentsRequireActualLine";
		string defaultLine = "Tracking components cannot create initial detections on a target- you must have wider field of view systems to provide these. Tracking components require actual line of sight to their targets in order to produce detections on them. All tracking components have a field of field of 10x10 degrees so to successfully hand over to a tracker you need to have a reasonably good bearing accuracy.";
		bool report = true;
		techInfo.AddStatement(locFile.Get(tag, defaultLine, report));
		if (IsLaser)
		{
			BlockTechInfo blockTechInfo = techInfo;
			ILocFile locFile1 = AiTrackerComponent._locFile;
			string tag1 = "TechInfo_CanBeObscured";
			string defaultLine1 = "Because it is a laser product it is obscured by smoke with a total strength of at least {0}";
			object[] detectionSmokeThreshold = new object[] { LaserConstants.DetectionSmokeThreshold };
			blockTechInfo.AddStatement(locFile1.Format(tag1, defaultLine1, detectionSmokeThreshold));
		}

		if (Focus == TrackerFocus.Bearing)
		{
			ILocFile locFile3 = AiTrackerComponent._locFile;
			string tag3 = "TechInfo_BearingFocus";
			string defaultLine3 = "Counts as a bearing-focused tracker in tracker assignment.";
			bool report3 = true;
			techInfo.AddStatement(locFile3.Get(tag3, defaultLine3, report3));
		}
		else
		{
			ILocFile locFile3 = AiTrackerComponent._locFile;
			string tag3 = "TechInfo_RangeFocus";
			string defaultLine3 = "Counts as a range-focused tracker in tracker assignment.";
			bool report3 = true;
			techInfo.AddStatement(locFile3.Get(tag3, defaultLine3, report3));
		}

		return techInfo;
	}

	/// <summary>
	/// While tracking, the 10 by 10 degree window points at the target, not along the block. With
	/// no target it points along the block.
	/// </summary>
	public override DetectionFieldOfRegard GetFieldOfRegardInfo()
	{
		Quaternion rotation = GameWorldRotation;
		if (TO != null)
		{
			rotation = Quaternion.LookRotation(TO.GetTargetCom() - GameWorldPosition);
		}
		return new DetectionFieldOfRegard(GameWorldPosition, rotation, ParametersAndMaths.DetectionType, DetectionFieldOfRegardType.SquareProjection)
		{
			HorizontalFieldAngle = 10f,
			VerticalFieldAngle = 10f
		};
	}

	static AiTrackerComponent()
	{
		AiTrackerComponent._locFile = Loc.GetFile("Detection_TrackerComponent");
	}
}
