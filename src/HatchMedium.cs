/*
 * Medium hatch with a single carried piece that slides one unit along local up as the open
 * fraction goes from 0 to 1, over an OpeningTime of 1. It is also a gantry with its own M-size
 * container. At start, it registers itself as the container's change callback, and it asks its
 * launch pad to rebuild the missile when a component changes.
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

public class HatchMedium : HatchAbstract, IGantry, IMxChanged
{
	protected override int ConnectionType
	{
		get
		{
			return 3;
		}
	}

	protected ICarriedObjectReference hatchObject;

	public override float OpeningTime
	{
		get
		{
			return 1.0f;
		}
	}

	protected override void InitHatchObjects()
	{
        hatchObject = CarryThisWithUs(0, LevelOfDetail.medium);

		SetColor(color);
	}

	protected override void UpdateHatchObjectPosition(float openFraction)
	{
        // Linear in the open fraction; for example, 0.5 places the piece at (0, 0.5, 0).
        hatchObject.SetLocalPosition(Vector3.Lerp(Vector3.zero, Vector3.up, openFraction));
	}

    public ComponentContainer Components { get; } = new ComponentContainer(90, MissileSize.M);

    public override void ComponentStart()
    {
        base.ComponentStart();
        // Must run after base start so that changes made from then on reach ComponentChanged.
        Components.ChangeCallback = this;
    }

    public void ComponentChanged()
    {
        // With no launch pad attached, none of the rebuild steps runs.
        LaunchPad?.BlueprintBuilder.GatherComponents();
        LaunchPad?.BlueprintBuilder.RemoveComponentsFromInvalidPositions();
        LaunchPad?.BuildMissileMesh();
    }
    #region Color
    protected List<Color> _colors = new List<Color>();
    #endregion
}
