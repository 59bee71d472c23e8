/*
 * Describes a light, small launch pad carrying four tubes in a 2×2 grid at ±0.25 offsets, loading
 * its tech-info text once from a localisation file in the static constructor. ComponentStart
 * registers the pad as its component container's change callback. After that, each component
 * change re-gathers the blueprint's components, drops misplaced ones and rebuilds the missile
 * mesh.
 */
using System.Collections.Generic;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers;
using Files = SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd.Missiles;
using UnityEngine;

public class LaunchpadSmallLight : LaunchpadAbstract, IGantry, IMxChanged
{
    public static Files.ILocFile _locFile;

    #region Properties And Fields

    protected override MissileConnectionTypes LauncherConnectionType => MissileConnectionTypes.MissilesSLight;

    public override MissileSize Size => MissileSize.S;

    public override bool IsLight => true;

    /// <summary>
    /// The first constructor argument is integer division, so 45000/500 evaluates to 90.
    /// </summary>
    public ComponentContainer Components { get; } = new ComponentContainer(45000u / 500u, MissileSize.S);

    static LaunchpadSmallLight()
    {
        _locFile = Loc.GetFile("Missile_LaunchpadSmallLight");
    }

    #endregion

    protected override List<MissileTube> GetMissileTubes()
    {
        return new List<MissileTube>
        {
            new MissileTube(this, new Vector3(0.25f, 0.25f, 0f), 0),
            new MissileTube(this, new Vector3(-0.25f, 0.25f, 0f), 1),
            new MissileTube(this, new Vector3(0.25f, -0.25f, 0f), 2),
            new MissileTube(this, new Vector3(-0.25f, -0.25f, 0f), 3)
        };
    }

    public override void ComponentStart()
    {
        base.ComponentStart();
        // Runs after the base start. Until this assignment, component changes do not reach
        // ComponentChanged.
        Components.ChangeCallback = this;
    }

    public void ComponentChanged()
    {
        BlueprintBuilder.GatherComponents();
        // Invalid components are removed after gathering, so the mesh built next reflects only
        // validly placed ones.
        BlueprintBuilder.RemoveComponentsFromInvalidPositions();
        BuildMissileMesh();
    }

    public override BlockTechInfo GetTechInfo()
    {
        return new BlockTechInfo()
            .AddStatement(_locFile.Get("TechInfo_ConnectsForwards", "Connects forwards to missile blocks", true))
            .AddStatement(_locFile.Get("TechInfo_Supports4Missile", "Supports 4 missiles per launch pad", true));
    }
}
