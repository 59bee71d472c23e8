/*
 * Huge light missile launch pad with one centred tube that accepts any feeler. It owns its missile
 * component container and registers itself as that container's change callback, so each change
 * re-gathers the components, removes those in invalid positions and rebuilds the missile mesh.
 */
using System.Collections.Generic;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Constructs.Modules;
using SeltaVel.Ftd.Missiles;
using UnityEngine;

public class LaunchpadHugeLight : LaunchpadAbstract, IGantry, IMxChanged
{
    protected override MissileConnectionTypes LauncherConnectionType
    {
        get { return MissileConnectionTypes.MissilesHLight; }
    }

    public override MissileSize Size => MissileSize.H;

    public override bool IsLight => true;

    protected override List<MissileTube> GetMissileTubes() => new List<MissileTube>() { new MissileTube(this, new Vector3(0f, 0f, 0f)) };

    protected override bool CheckAccessToFeeler(MissileFeeler Feeler) => true;

    public override void ComponentStart()
    {
        base.ComponentStart();
        // Must run after base start so later component edits reach ComponentChanged.
        Components.ChangeCallback = this;
    }

    public void ComponentChanged()
    {
        // Gathering comes first so the invalid-position pass and the mesh rebuild both work on the
        // current component set.
        BlueprintBuilder.GatherComponents();
        BlueprintBuilder.RemoveComponentsFromInvalidPositions();
        BuildMissileMesh();
    }

    public ComponentContainer Components { get; } = new ComponentContainer(90U, MissileSize.H);
}
