/*
 * Light L-size launch pad with one tube, placed as on the heavy pad and mirrored through the
 * "Mirror" variable. The pad is itself a gantry with an L-size container. When a component
 * changes, it rebuilds through its own BlueprintBuilder and mesh, with no separate LaunchPad
 * reference.
 */
using System.Collections.Generic;
using SeltaVel.Ftd.Missiles;
using UnityEngine;

public class LaunchpadLargeLight : LaunchpadAbstract, IGantry, IMxChanged
{
	public bool Mirrored;

	protected override MissileConnectionTypes LauncherConnectionType
	{
		get
		{
			return MissileConnectionTypes.MissilesLLight;
		}
	}

	public override MissileSize Size
	{
		get
		{
			return MissileSize.L;
		}
	}

	public override bool IsLight
	{
		get
		{
			return true;
		}
	}

	public override void ItemSet()
	{
        // Set before base.ItemSet so the mirrored state is already known while the base runs.
        Mirrored = item.Code.Variables.GetBool("Mirror", false);

		base.ItemSet();
	}

	protected override List<MissileTube> GetMissileTubes()
	{
		return new List<MissileTube>() { new MissileTube(this, new Vector3(Mirrored ? -0.5f : 0.5f, 0.5f, 0.0f), 0) };
	}

	protected override bool CheckAccessToFeeler(MissileFeeler Feeler)
	{
		// Accepts every feeler, without any direction check.
		return true;
	}

    public ComponentContainer Components { get; } = new ComponentContainer(90, MissileSize.L);

    public override void ComponentStart()
    {
        base.ComponentStart();
        // Assigned after base start; later module changes then reach ComponentChanged.
        Components.ChangeCallback = this;
    }

    public void ComponentChanged()
    {
        // Same order as the gantries: gather components, remove those in invalid positions, then
        // build the mesh.
        BlueprintBuilder.GatherComponents();
        BlueprintBuilder.RemoveComponentsFromInvalidPositions();
        BuildMissileMesh();
    }
}
