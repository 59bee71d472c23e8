/*
 * Small hatch whose two flaps sit at x = ±0.475 and z = 0.525. The flaps swing open about y to -90
 * and +90 degrees over an OpeningTime of 0.5. It is also a gantry with an S-size container, and it
 * triggers a launch pad rebuild when a component changes.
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

public class HatchSmall : HatchAbstract, IGantry, IMxChanged
{
	protected override int ConnectionType
	{
		get
		{
			return 5;
		}
	}

	protected ICarriedObjectReference HatchLeft;
	protected ICarriedObjectReference HatchRight;

	public override float OpeningTime
	{
		get
		{
			return 0.5f;
		}
	}

	protected override void InitHatchObjects()
	{
		HatchLeft = CarryThisWithUs(0, LevelOfDetail.high);
		HatchRight = CarryThisWithUs(1, LevelOfDetail.high);

		HatchLeft.SetLocalPosition(new Vector3(-0.475f, 0f, 0.525f));
		HatchRight.SetLocalPosition(new Vector3(0.475f, 0f, 0.525f));
		// Only the left flap is flipped 180 degrees about z, so the two flaps mirror each other;
		// the update below keeps that 180 in the left flap's rotation.
		HatchLeft.SetLocalRotation(Quaternion.Euler(0, 0, 180));

		SetColor(color);
	}

	protected override void UpdateHatchObjectPosition(float openFraction)
	{
		// LerpAngle interpolates each flap's y angle; at an open fraction of 0.5, the left flap is
		// at -45 degrees and the right flap at 45.
		HatchLeft.SetLocalRotation(Quaternion.Euler(0, Mathf.LerpAngle(0, -90, openFraction), 180));
		HatchRight.SetLocalRotation(Quaternion.Euler(0, Mathf.LerpAngle(0, 90, openFraction), 0));
	}

    /// <summary>
    /// An S-size container, unlike the medium hatches, so its slot count follows the small missile
    /// size.
    /// </summary>
    public ComponentContainer Components { get; } = new ComponentContainer(90, MissileSize.S);

    public override void ComponentStart()
    {
        base.ComponentStart();
        Components.ChangeCallback = this;
    }

    public void ComponentChanged()
    {
        // With no launch pad, no rebuild takes place.
        LaunchPad?.BlueprintBuilder.GatherComponents();
        LaunchPad?.BlueprintBuilder.RemoveComponentsFromInvalidPositions();
        LaunchPad?.BuildMissileMesh();
    }

    #region Color
    protected List<Color> _colors = new List<Color>();
    #endregion
}
