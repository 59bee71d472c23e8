/*
 * Light M-size launch pad with a single tube at its origin. It is also a gantry with an M-size
 * container, and it rebuilds its own blueprint and mesh when a component changes.
 */
using System.Collections.Generic;
using SeltaVel.Ftd.Missiles;

public class LaunchpadMediumLight : LaunchpadAbstract, IGantry, IMxChanged
{
	protected override MissileConnectionTypes LauncherConnectionType
	{
		get
		{
			return MissileConnectionTypes.MissilesMLight;
		}
	}

	public override MissileSize Size
	{
		get
		{
			return MissileSize.M;
		}
	}

	public override bool IsLight
	{
		get
		{
			return true;
		}
	}

	protected override List<MissileTube> GetMissileTubes()
	{
		// One tube with no offset from the pad's origin, at index 0.
		return new List<MissileTube>() { new MissileTube(this, new UnityEngine.Vector3(0.0f, 0.0f, 0.0f), 0) };
	}

    public ComponentContainer Components { get; } = new ComponentContainer(90, MissileSize.M);

    public override void ComponentStart()
    {
        base.ComponentStart();
        // Assigned after base start, so later module changes trigger the rebuild below.
        Components.ChangeCallback = this;
    }

    public void ComponentChanged()
    {
        // Gathers components before removing invalid ones, so the mesh is built from the cleaned
        // set.
        BlueprintBuilder.GatherComponents();
        BlueprintBuilder.RemoveComponentsFromInvalidPositions();
        BuildMissileMesh();
    }
}
