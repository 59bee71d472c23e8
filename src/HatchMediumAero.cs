/*
 * Opens a two-half hatch in three stages of the open fraction. First, both halves drop along z.
 * Next, they spread apart along x. Finally, they rotate about y in opposite directions while
 * dropping further. The positions are kept in fields and changed one axis at a time, so each stage
 * keeps the axes set by earlier stages. The hatch is also a gantry with its own M-size container.
 */
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Ftd.Missiles;
using SeltaVel.Ftd.Missiles.Components;
using SeltaVel.Ftd.Missiles.Ui;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation;
using System.Collections.Generic;
using UnityEngine;

public class HatchMediumAero : HatchAbstract, IGantry, IMxChanged
{
	protected override int ConnectionType
	{
		get
		{
			return 3;
		}
	}

	protected ICarriedObjectReference leftHatch;
	protected ICarriedObjectReference rightHatch;

	/// <summary>
	/// Reused on each rotation update rather than allocated per call.
	/// </summary>
	protected Quaternion quaternion = Quaternion.identity;
	protected Vector3 euler = Vector3.zero;

	/// <summary>
	/// Mutated in place: ElevateHatches writes only z and SplitHatches only x.
	/// </summary>
	protected Vector3 leftHatchPosition;
	protected Vector3 rightHatchPosition;

	public override float OpeningTime
	{
		get
		{
			return 2.0f;
		}
	}
		
	/// <summary>
	/// Starting z of both halves; the first stage lowers it by ElevationDistance to 0.45, and the
	/// last stage by RotationDistance more, to 0.20.
	/// </summary>
	protected static float BaseElevation
	{
		get
		{
			return 0.76f;
		}
	}

	/// <summary>
	/// Starting x of the right half, with the left half at its negative; the second stage widens
	/// this to 0.45.
	/// </summary>
	protected static float BaseSplitPosition
	{
		get
		{
			return 0.3f;
		}
	}

	protected static float LongStageTime
	{
		get
		{
			return 0.375f;
		}
	}

	/// <summary>
	/// The stage boundaries are 0.375, 0.75 and 1.0 (0.375 + 0.375 + 0.25), so the last stage's
	/// fraction reaches exactly 1 when the hatch is fully open.
	/// </summary>
	protected static float ShortStageTime
	{
		get
		{
			return 0.25f;
		}
	}

	protected static float ElevationDistance
	{
		get
		{
			return 0.31f;
		}
	}

	protected static float SplitDistance
	{
		get
		{
			return 0.15f;
		}
	}

	protected static float RotationDistance
	{
		get
		{
			return 0.25f;
		}
	}

	protected static float RotationAngle
	{
		get
		{
			return -50;
		}
	}

	protected override void InitHatchObjects()
	{
		leftHatch = CarryThisWithUs(0, LevelOfDetail.high);
		rightHatch = CarryThisWithUs(1, LevelOfDetail.high);

		leftHatchPosition = new Vector3(-BaseSplitPosition, 0, BaseElevation);
		rightHatchPosition = new Vector3(BaseSplitPosition, 0, BaseElevation);

		SetColor(color);
	}

	protected override void UpdateHatchObjectPosition(float openFraction)
	{
		// Each call updates only the current stage. For example, an openFraction of 0.5 is in the
		// split stage with fraction (0.5 - 0.375) / 0.375 = 0.33, giving x = 0.3 + 0.05 = 0.35.
		if (openFraction <= LongStageTime)
		{
			float fraction = openFraction / LongStageTime;
			ElevateHatches(BaseElevation, BaseElevation - ElevationDistance, fraction);
		}
		else if (openFraction <= 2 * LongStageTime)
		{
			float fraction = (openFraction - LongStageTime) / LongStageTime;
			SplitHatches(BaseSplitPosition, BaseSplitPosition + SplitDistance, fraction);
		}
		else
		{
			float fraction = (openFraction - 2 * LongStageTime) / ShortStageTime;
			RotateHatches(0, RotationAngle, fraction);
			ElevateHatches(BaseElevation - ElevationDistance, BaseElevation - ElevationDistance - RotationDistance, fraction);
		}
	}

	protected void ElevateHatches(float ZStart, float ZEnd, float fraction)
	{
		rightHatchPosition.z = Mathf.Lerp(ZStart, ZEnd, fraction);
		// The left half always shares the right half's height.
		leftHatchPosition.z = rightHatchPosition.z;

		leftHatch.SetLocalPosition(leftHatchPosition);
		rightHatch.SetLocalPosition(rightHatchPosition);
	}

	protected void SplitHatches(float XStart, float XEnd, float fraction)
	{
		rightHatchPosition.x = Mathf.Lerp(XStart, XEnd, fraction);
		// The left half is kept as the mirror of the right half about x = 0.
		leftHatchPosition.x = -rightHatchPosition.x;

		leftHatch.SetLocalPosition(leftHatchPosition);
		rightHatch.SetLocalPosition(rightHatchPosition);
	}

	/// <summary>
	/// The left half takes the interpolated angle and the right half its negative; at fraction 1,
	/// these are -50 and 50 degrees.
	/// </summary>
	protected void RotateHatches(float YStart, float YEnd, float fraction)
	{
		euler.y = Mathf.Lerp(YStart, YEnd, fraction);
		quaternion.eulerAngles = euler;
		leftHatch.SetLocalRotation(quaternion);

		euler.y *= -1;
		quaternion.eulerAngles = euler;
		rightHatch.SetLocalRotation(quaternion);
	}

    public ComponentContainer Components { get; } = new ComponentContainer(90, MissileSize.M);

    public override void ComponentStart()
    {
        base.ComponentStart();
        // Assigned after base start, so later module changes trigger the launch pad rebuild.
        Components.ChangeCallback = this;
    }

    public void ComponentChanged()
    {
        LaunchPad?.BlueprintBuilder.GatherComponents();
        LaunchPad?.BlueprintBuilder.RemoveComponentsFromInvalidPositions();
        LaunchPad?.BuildMissileMesh();
    }
    #region Color
    protected List<Color> _colors = new List<Color>();
    #endregion
}
