/*
 * Spawns one vehicle under test from a VUTSpec and tracks it together with the drones it brought,
 * so all of them can be wiped at once. The constructor lifts the spec's formation offset to its
 * spawn altitude, converts that to universal coordinates and builds the blueprint for the player's
 * team with the given spawn instructions. It then fills the ZENLELIX resource of the main force
 * and of each just-loaded drone's force.
 */
using System.Collections.Generic;
using Assets.Scripts.Persistence;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Ftd.Persistence.Inits;
using UnityEngine;

public class VUT
{
    public int SubSpawnCount
    {
        get
        {
            return this.SubSpawns.Count;
        }
    }

    public VUTSpec Spec
    {
        get;
        set;
    }

    public MainConstruct C
    {
        get;
        set;
    }

    public List<MainConstruct> SubSpawns = new List<MainConstruct>();

    public VUT(VUTSpec spec, Vector3 Offset)
    {
        this.Spec = spec;
        Vector3d universalPosition = PlanetList.MainFrame.FramePositionToUniversalPosition(Offset + this.Spec.PositionOffset + new Vector3(0f, QualificationMain.enumTestSpawnAltitdeToAltitude(this.Spec.SpawnAltitude), 0f));
        Quaternion rotation = this.Spec.RotationOffset;
        BlueprintInitialisation blueprintInitialisation = new BlueprintInitialisation();
        Assets.Scripts.SpawnInstructions instructions = Assets.Scripts.SpawnInstructions.IgnoreDamage | Assets.Scripts.SpawnInstructions.PrepareForAction;
        BlueprintPositioning initialPosition = new BlueprintPositioning(universalPosition, rotation);
        Blueprint2Construct b2C = new Blueprint2Construct(this.Spec.Blueprint, instructions)
        {
            AssignNameToForce = true
        };
        this.C = blueprintInitialisation.Run(initialPosition, b2C, GAME_STATE.MyTeam);
        ZenlelixAmmender.SetResourceFull(this.C.GetForce().ZENLELIX);
        foreach (MainConstruct current in this.C.Drones.MyJustLoadedDrones)
        {
            this.SubSpawns.Add(current);
            ZenlelixAmmender.SetResourceFull(current.GetForce().ZENLELIX);
        }
    }

    public void DestroyAllConstructables()
    {
        if (this.C != null)
        {
            // C is nulled and SubSpawns cleared, so calling this again destroys nothing more.
            this.C.DestroyCompletely(DestroyReason.Wiped, true);
            this.C = null;
        }
        foreach (MainConstruct current in this.SubSpawns)
        {
            current.DestroyCompletely(DestroyReason.Wiped, true);
        }
        this.SubSpawns.Clear();
    }
}
