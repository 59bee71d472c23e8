/*
 * Base for trackers that follow one handed-over target instead of searching. The target is held in
 * TO, set by TrackThis and cleared by ClearTarget. CheckTrack gates every use: the tracker must be
 * switched on, the aim point valid, line of sight clear, smoke under the threshold for lasers, and
 * the target inside a 10 by 10 degree window aimed at it. PerformDetection and CanYouTrackThis
 * combine CheckTrack with the subclass's DetectionChance. FeelerFlowDown registers the tracker
 * with the governing block's tracker management.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Ftd.BasicResources.Resources.Distribution;
using SeltaVel.Ftd.Detection.Datas;


public abstract class AiTrackerComponent : AiDetectionComponent
{
	public static ILocFile _locFile;

	/// <summary>
	/// The current target, or null for none; GetFieldOfRegardInfo and the drive subclass both read
	/// it.
	/// </summary>
	protected TargetObject TO = null;

	/// <summary>
	/// Reset near the start of each CheckTrack that gets past the on/off test, and set only by the
	/// smoke branch, so it reflects the last completed check.
	/// </summary>
	protected bool _hitSmokeLastTime = false;

	public abstract Pdet DetectionChance(MainConstruct target);

	/// <summary>
	/// The default is None. GetTechInfo reports anything other than Bearing, None included, as
	/// range-focused.
	/// </summary>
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
		// The parameter shadows the field, so a candidate is checked without retargeting.
		// Short-circuit order runs CheckTrack first and checks for a constructable before casting,
		// so DetectionChance is reached only for constructables.
		return CheckTrack(TO) && TO.C.GetTargetableType() == enumTargetableType.Constructable && DetectionChance(TO.C as MainConstruct).WorthAdding;
	}

	public bool CheckTrack(TargetObject to)
	{
		// return false if the component is off
		if (!ParametersAndMaths.OnOff)
			return false;

		// returns false if a targetobject is not valid
		_hitSmokeLastTime = false;
		// A null target or one with an invalid aim point fails the track.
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
		// CheckTrack returns false for a null TO, so TO.C is dereferenced only when a target
		// exists.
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
		// IsNull is checked in addition to the reference test before the target's name is read.
		if (TO != null && !TO.IsNull())
		{
			// Besides choosing the wording, this call refreshes _hitSmokeLastTime before the smoke
			// line below reads it.
			bool handoverAccepted = CheckTrack(TO);
			ILocFile locFile = AiTrackerComponent._locFile;
			string tag = "Tip_Tracking";
			string defaultLine = "Tracking {0} (and is currently {1})";
			object[] formatArgs = new object[] { TO.C.GetName(), (!handoverAccepted ? AiTrackerComponent._locFile.Get("Tip_Struggling", "Struggling to accept the target handover", true) : AiTrackerComponent._locFile.Get("Tip_Locked", "Locked on!", true)) };
			tip.Add<ProTipSegment_TextAdjustable>(new ProTipSegment_TextAdjustable(500, locFile.Format(tag, defaultLine, formatArgs)), Position.Bottom);
			if (_hitSmokeLastTime)
			{
				ILocFile smokeLocFile = AiTrackerComponent._locFile;
				string smokeTag = "Tip_BeamWasObscured";
				string smokeDefaultLine = "<!The laser beam was obscurred by smoke the last time it was fired!>";
				bool report = true;
				tip.Add<ProTipSegment_TextAdjustable>(new ProTipSegment_TextAdjustable(500, smokeLocFile.Get(smokeTag, smokeDefaultLine, report)), Position.Bottom);
			}
		}
		else
		{
			ILocFile locFile = AiTrackerComponent._locFile;
			string tag = "Tip_TrackingNothing";
			string defaultLine = "Tracking nothing";
			bool report = true;
			tip.Add<ProTipSegment_TextAdjustable>(new ProTipSegment_TextAdjustable(500, locFile.Get(tag, defaultLine, report)), Position.Bottom);
		}
	}

	public override void FeelerFlowDown(AiFeeler feeler)
	{
		base.FeelerFlowDown(feeler);
		// Base flowdown runs first. The tracker is then added to the governing block's tracker
		// management, which is how it becomes eligible for handovers.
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
			ILocFile smokeLocFile = AiTrackerComponent._locFile;
			string smokeTag = "TechInfo_CanBeObscured";
			string smokeDefaultLine = "Because it is a laser product it is obscured by smoke with a total strength of at least {0}";
			object[] detectionSmokeThreshold = new object[] { LaserConstants.DetectionSmokeThreshold };
			blockTechInfo.AddStatement(smokeLocFile.Format(smokeTag, smokeDefaultLine, detectionSmokeThreshold));
		}

		// Only Bearing gets the bearing statement; every other Focus falls to the range statement.
		if (Focus == TrackerFocus.Bearing)
		{
			ILocFile focusLocFile = AiTrackerComponent._locFile;
			string focusTag = "TechInfo_BearingFocus";
			string focusDefaultLine = "Counts as a bearing-focused tracker in tracker assignment.";
			bool focusReport = true;
			techInfo.AddStatement(focusLocFile.Get(focusTag, focusDefaultLine, focusReport));
		}
		else
		{
			ILocFile focusLocFile = AiTrackerComponent._locFile;
			string focusTag = "TechInfo_RangeFocus";
			string focusDefaultLine = "Counts as a range-focused tracker in tracker assignment.";
			bool focusReport = true;
			techInfo.AddStatement(focusLocFile.Get(focusTag, focusDefaultLine, focusReport));
		}

		return techInfo;
	}

	public override DetectionFieldOfRegard GetFieldOfRegardInfo()
	{
		Quaternion rotation = GameWorldRotation;
		// While a target is held, the window looks from the block to the target's centre, so the
		// 10 by 10 degree window stays centred on it whatever the block's own rotation. Without a
		// target, the block's rotation is used.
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
