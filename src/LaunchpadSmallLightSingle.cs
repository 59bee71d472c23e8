/*
 * Small light single-tube missile launch pad whose tube sits 0.1 below the block centre. It
 * registers as its own component container's change callback, and each component change re-gathers
 * components, removes those in invalid positions and rebuilds the missile mesh. Feeler access is
 * left to the base rules.
 */
using System.Collections.Generic;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Constructs.Modules;
using SeltaVel.Ftd.Missiles;
using UnityEngine;

public class LaunchpadSmallLightSingle : LaunchpadAbstract, IGantry, IMxChanged
{
    protected override MissileConnectionTypes LauncherConnectionType
    {
        get { return MissileConnectionTypes.MissilesSLightSingle; }
    }

    public override MissileSize Size => MissileSize.S;

    public override bool IsLight => true;

    protected override List<MissileTube> GetMissileTubes() => new List<MissileTube>() { new MissileTube(this, new Vector3(0f, -0.1f, 0f)) };

    public override void ComponentStart()
    {
        base.ComponentStart();
        // Set after base start so component edits call back into ComponentChanged.
        Components.ChangeCallback = this;
    }

    public void ComponentChanged()
    {
        // Order matters: the prune and the mesh rebuild need the freshly gathered components.
        BlueprintBuilder.GatherComponents();
        BlueprintBuilder.RemoveComponentsFromInvalidPositions();
        BuildMissileMesh();
    }

    public ComponentContainer Components { get; } = new ComponentContainer(90U, MissileSize.S);
}
