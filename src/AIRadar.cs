/*
 * Defines an all-round active radar. ItemSet fills in its timing, error and processing parameters.
 * PerformDetection runs only when the radar is switched on and above water; it hands enemies to
 * the base detection loop with no field-of-view requirement, and that loop calls back into
 * RunDetectionOnThisVehicle to score each vehicle's active radar return. StateChanged keeps the
 * construct's radar list in step with block membership. Tooltip, tech info and flowdown error all
 * read one localisation file, which the static constructor loads.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;


public class AIRadar : AiDetectionComponentCheckSphere
{
	public static ILocFile _locFile;

	/// <summary>
	/// Returns 0.5, half the value that AiRadar90 returns for the same property.
	/// </summary>
	protected override float ActiveMunitionDetectionFactor
	{
		get
		{
			return 0.5f;
		}
	}

	/// <summary>
	/// Built fresh on each call from the block's current world position and rotation, using the
	/// detection type that ItemSet wrote.
	/// </summary>
	public override DetectionFieldOfRegard GetFieldOfRegardInfo()
	{
		return new DetectionFieldOfRegard(GameWorldPosition, GameWorldRotation, ParametersAndMaths.DetectionType, DetectionFieldOfRegardType.Spherical)
		{
			HorizontalFieldAngle = 360f,
			VerticalFieldAngle = 180f
		};
	}

	/// <summary>
	/// Writes ParametersAndMaths directly without calling base.ItemSet, whereas AITracker and
	/// AiWirelessSnooper call base first.
	/// </summary>
	public override void ItemSet()
	{
		ParametersAndMaths.BasicDetectionPeriod = 0.125f;
		ParametersAndMaths.BasicBearingError = 1.5f;
		ParametersAndMaths.RangeErrorFraction = 0.006f;
		ParametersAndMaths.DetectionType = DetectionType.Active_Radar;
		ParametersAndMaths.ProcessingRequired = 2f;
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		// Adding on IsAvailableToConstruct and removing on IsLostToConstructOrConstructLost keeps
		// this block in the radar list only while it belongs to the construct. A change that is
		// neither leaves the list untouched.
		if (change.IsAvailableToConstruct)
		{
			MainConstruct.iBlockTypeStorage.Radars.Add(this);
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			MainConstruct.iBlockTypeStorage.Radars.Remove(this);
		}
	}

	public override void PerformDetection()
	{
		if (!ParametersAndMaths.OnOff)
		{
			return;
		}
		// Nothing is registered in a cycle where IsDetectorAbovewater is false.
		if (IsDetectorAbovewater())
		{
			RunEachEnemyThroughTheDetectionCode(DetectionCheckRequirements.None);
		}
	}

	/// <summary>
	/// Only the centre-of-mass direction and range feed the assessment; the block direction and
	/// range arguments are not read here.
	/// </summary>
	protected override void RunDetectionOnThisVehicle(IMainConstructBlock C, Vector3 dirNormToCom, float rangeToCom, Vector3 dirNormToBlock, float rangeToBlock)
	{
		Pdet pdet = C.AssessActiveRadar(dirNormToCom, rangeToCom, ParametersAndMaths.InstrumentProbabilityFactor);
		// Results that are not WorthAdding are dropped instead of being registered.
		if (pdet.WorthAdding)
		{
			RegisterTargetAsDetectable(C, pdet);
		}
	}

	public override BlockTechInfo GetTechInfo()
	{
		BlockTechInfo techInfo = base.GetTechInfo();
		techInfo.AddStatement(AIRadar._locFile.Get("TechInfo_AboveWater", "Needs to be above water in order to function", true));
		return techInfo;
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial(UniqueTipType.Special, new ProTipSegment_TitleSubTitle(AIRadar._locFile.Get("SpecialName", "Active Radar", true), AIRadar._locFile.Get("SpecialDescription", "Searches for above water targets in all directions except down", true)));
		if (IsDetectorUnderwater())
		{
			tip.Add<ProTipSegment_TextAdjustable>(new ProTipSegment_TextAdjustable(500, AIRadar._locFile.Get("Tip_CannotFunctionBelowWater", "<!Cannot function below water!>", true)), Position.Bottom);
		}
	}

	public override string ErrorStringFlowdown
	{
		get
		{
			// An empty string means no error. The underwater message is returned only when
			// IsDetectorUnderwater is true.
			if (!IsDetectorUnderwater())
			{
				return "";
			}
			ILocFile locFile = AIRadar._locFile;
			string tag = "Error_CannotFunctionUnderWater";
			string defaultLine = "<!Cannot function under water!>";
			bool report = true;
			return locFile.Get(tag, defaultLine, report);
		}
	}

	/// <summary>
	/// Runs once before _locFile is first used, so every instance shares the "Detection_Radar"
	/// file.
	/// </summary>
	static AIRadar()
	{
		AIRadar._locFile = Loc.GetFile("Detection_Radar");
	}
}
