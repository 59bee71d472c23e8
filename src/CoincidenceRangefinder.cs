/*
 * A forward-looking visual detector that searches only while switched on, above water, and with
 * clear sight from both ends of its length. On each search it asks every enemy construct inside
 * its 90 by 90 degree square field how visible that construct is, and registers those worth
 * adding. Its range accuracy, set once in ItemSet, improves with its length. While attached it is
 * also listed in RetrorelectableParts.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Ui.Tips;
using UnityEngine;

public class CoincidenceRangefinder : AiDetectionComponentCheckForwards
{
	public static ILocFile _locFile;

	static CoincidenceRangefinder()
	{
		_locFile = SeltaVel.Localisation.Loc.GetFile("Detection_Rangefinder");
	}

	protected override bool IsVisual => true;

	public override void ItemSet()
	{
		base.ItemSet();
		ParametersAndMaths.DetectionType = DetectionType.Coincidence_Rangefinder;
		// The range error shrinks with the block's x dimension: a length of 5 gives 0.1 / 5 =
		// 0.02.
		ParametersAndMaths.RangeErrorFraction = 0.1f / (float)base.item.SizeInfo.Dimensions.x;
		ParametersAndMaths.BasicBearingError = 0.05f;
		ParametersAndMaths.BasicDetectionPeriod = 0.2f;
		ParametersAndMaths.InstrumentProbabilityFactor = 1.25f;
		ParametersAndMaths.ProcessingRequired = 2f;
	}

	protected override void TestObstruction(ITimeStep dt)
	{
		Vector3 gameWorldPosition = GameWorldPosition;
		Vector3 gameWorldRight = GameWorldRight;
		Vector3 gameWorldForwards = GameWorldForwards;
		// Sight lines start from the two x extremes of the block, and the view counts as
		// obstructed if either one is blocked.
		Vector3 rightEnd = gameWorldPosition + gameWorldRight * (float)base.item.SizeInfo.SizePos.x;
		Vector3 start = gameWorldPosition - gameWorldRight * (float)base.item.SizeInfo.SizeNeg.x;
		viewObstructed = LineOfSightObstructed(rightEnd, gameWorldForwards) || LineOfSightObstructed(start, gameWorldForwards);
	}

	public override DetectionFieldOfRegard GetFieldOfRegardInfo()
	{
		return new DetectionFieldOfRegard(GameWorldPosition, GameWorldRotation, ParametersAndMaths.DetectionType, DetectionFieldOfRegardType.SquareProjection)
		{
			HorizontalFieldAngle = 90f,
			VerticalFieldAngle = 90f
		};
	}

	public override void StateChanged(IBlockStateChange change)
	{
		base.StateChanged(change);
		if (change.IsAvailableToConstruct)
		{
			// Adding and removing are paired so the list holds only attached rangefinders.
			MainConstruct.iBlockTypeStorage.RetrorelectableParts.Add(this);
		}
		else if (change.IsLostToConstructOrConstructLost)
		{
			MainConstruct.iBlockTypeStorage.RetrorelectableParts.Remove(this);
		}
	}

	protected override void AppendToolTip(ProTip tip)
	{
		base.AppendToolTip(tip);
		tip.SetSpecial(UniqueTipType.DescribeComponent, new ProTipSegment_TitleSubTitle(_locFile.Get("SpecialName", "Coincidence rangefinder"), _locFile.Get("SpecialDescription", "Searches for above water targets and can get accurate range estimates as well as bearing estimates.")));
		if (IsDetectorUnderwater())
		{
			// This is only a warning; PerformDetection is what enforces the above-water rule.
			tip.Add(new ProTipSegment_TextAdjustable(500, _locFile.Get("Tip_CannotFunctionBelowWater", "<!Cannot function below water!>")), Position.MiddleRight);
		}
	}

	public override BlockTechInfo GetTechInfo()
	{
		return base.GetTechInfo().AddStatement(_locFile.Get("TechInfo_AboveWater", "Needs to be above water in order to function"));
	}

	public override void PerformDetection()
	{
		if (ParametersAndMaths.OnOff && IsDetectorAbovewater() && viewObstructed == false)
		{
			// Only enemies inside the field of view built by GetFieldOfRegardInfo reach
			// RunDetectionOnThisVehicle.
			RunEachEnemyThroughTheDetectionCode(DetectionCheckRequirements.InFieldOfView);
		}
	}

	protected override void RunDetectionOnThisVehicle(IMainConstructBlock C, Vector3 directionToEnemyCom, float rangeToEnemyCom, Vector3 directionToEnemyBlock, float rangeToEnemyBlock)
	{
		Pdet pdet = C.AssessVisibleBand(directionToEnemyCom, rangeToEnemyCom, ParametersAndMaths.InstrumentProbabilityFactor);
		// Whether a result is worth registering is decided inside Pdet, using the instrument
		// probability factor set in ItemSet.
		if (pdet.WorthAdding)
		{
			RegisterTargetAsDetectable(C, pdet);
		}
	}
}
