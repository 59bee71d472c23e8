/*
 * Defines a passive detector for wireless emissions. After base.ItemSet, it writes its own
 * parameters. PerformDetection, whenever the snooper is switched on, passes enemies to
 * RunDetectionOnThisVehicle with no field-of-view or above-water condition, and each vehicle is
 * scored by AssessWirelessSnooping. The field of regard is spherical, with no angles set here.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Ftd.Detection.Datas;


public class AiWirelessSnooper : AiDetectionComponent
{
	public static ILocFile _locFile;

	public override void ItemSet()
	{
		// Base runs first so these values override it. The 0.2 period, 2 bearing error, 0.1 range
		// fraction and 3 processing are each the largest among the detectors in this set.
		base.ItemSet();
		ParametersAndMaths.DetectionType = DetectionType.Wireless_Snoop;
		ParametersAndMaths.BasicBearingError = 2f;
		ParametersAndMaths.RangeErrorFraction = 0.1f;
		ParametersAndMaths.BasicDetectionPeriod = 0.2f;
		ParametersAndMaths.ProcessingRequired = 3f;
	}

	public override void PerformDetection()
	{
		if (!ParametersAndMaths.OnOff)
		{
			return;
		}
		// Unlike the radars, no above-water test is made.
		RunEachEnemyThroughTheDetectionCode(DetectionCheckRequirements.None);
	}

	protected override void RunDetectionOnThisVehicle(IMainConstructBlock C, Vector3 directionToEnemyCom, float rangeToEnemyCom, Vector3 directionToEnemyBlock, float rangeToEnemyBlock)
	{
		Pdet pdet = C.AssessWirelessSnooping(directionToEnemyCom, rangeToEnemyCom, ParametersAndMaths.InstrumentProbabilityFactor);
		// Only WorthAdding results are registered.
		if (pdet.WorthAdding)
		{
			RegisterTargetAsDetectable(C, pdet);
		}
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial(UniqueTipType.Special, new ProTipSegment_TitleSubTitle(AiWirelessSnooper._locFile.Get("SpecialName", "Wireless Snooper", true), AiWirelessSnooper._locFile.Get("SpecialDescription", "Detects wireless signals", true)));
	}

	public override DetectionFieldOfRegard GetFieldOfRegardInfo()
	{
		return new DetectionFieldOfRegard(GameWorldPosition, GameWorldRotation, ParametersAndMaths.DetectionType, DetectionFieldOfRegardType.Spherical);
	}

	static AiWirelessSnooper()
	{
		AiWirelessSnooper._locFile = Loc.GetFile("Detection_WirelessSnooper");
	}
}
