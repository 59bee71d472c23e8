/*
 * Links a missile block to the launch pad found by the feeler pass, and lets callers steer
 * missiles in its Missiles list to a world-space aim point. The block registers itself on that pad
 * and in the construct's transceiver store. FeelerFlowDown must run before the pad link exists,
 * and Unlatch drops both the node and the pad link. Each aim-point call adds the distance from
 * this block to the point into a running total. Update drains that total at 10000 units per second
 * and never lets it fall below zero.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Ftd.Missiles;
using SeltaVel.Ftd.Missiles.Blueprints;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Ftd.Missiles.Components;
using SeltaVel.Core.Returns.Positions;

public class MissileBlockLuaTransceiver : MissileBlockComponent
{

    static MissileBlockLuaTransceiver()
    {
        MissileBlockLuaTransceiver._locFile = Loc.GetFile("Missile_Block_LuaTransceiver");
    }

    protected override int ConnectionType
    {
        get
        {
            return 4;
        }
    }

    public override void FeelerFlowDown(MissileFeeler feeler)
    {
        // Takes the pad the feeler last passed and points that pad back at this block, so pad and
        // transceiver reference each other until Unlatch clears this side.
        this.launchPad = feeler.lastLaunchPad;
        this.launchPad.LuaTransceiver = this;
    }

    public override void Unlatch()
    {
        this.Node = null;
        this.launchPad = null;
    }

    public override void PrepForDelete()
    {
        base.PrepForDelete();
        // Drops every missile reference on deletion, so any later SetAimPoint call falls out at
        // the index check.
        this.Missiles.Clear();
    }

    protected override void AppendToolTip(ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial_Name(
            MissileBlockLuaTransceiver._locFile.Get(
                "SpecialName", 
                "Missile LUA Transmitter", 
                true
            ), 
            MissileBlockLuaTransceiver._locFile.Get(
                "SpecialDescription", 
                "Connected to a launch pad and transmits LUA commands to missiles with LUA receivers.", 
                true
            )
        );
    }

    public override string GetConnectionInstructions()
    {
        return MissileBlockLuaTransceiver._locFile.Get("Return_Connect", "Connect to a missile launchpad.", true);
    }

    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        // Joins the construct's transceiver store when the block becomes available and leaves it
        // when lost; the early return keeps one change from doing both.
        if (change.IsAvailableToConstruct)
        {
            base.MainConstruct.iBlockTypeStorage.MissileLuaTransceiverStore.Add(this);
            return;
        }
        if (change.IsLostToConstructOrConstructLost)
        {
            base.MainConstruct.iBlockTypeStorage.MissileLuaTransceiverStore.Remove(this);
        }
    }

    public void SetAimPoint(int missileIndex, Vector3 p)
    {
        // Out-of-range indices are ignored silently, which includes every index while the list is
        // empty.
        if (missileIndex < 0 || missileIndex >= this.Missiles.Count)
        {
            return;
        }
        // Example: with this block at the origin and p at (300, 400, 0), 500 is added to the
        // running total.
        var distanceToTarget = (GameWorldPosition - p).magnitude;
        _transmitDistance += distanceToTarget;
        var missile = this.Missiles[missileIndex];
        var receiver = missile.Blueprint.LuaReceiver;
        // The target position is recomputed on each query as p plus the receiver's ErrorSeed
        // scaled by its FinalError, so the offset follows those values as they change; the lambda
        // captures p and receiver.
        this.Missiles[missileIndex].TargetManager.SetTarget(
            new MissileTarget(
                MissileBlockLuaTransceiver._locFile.Get(
                    "Target_LuaAimPoint", 
                    "Lua aim point", 
                    true
                ), 
                new PositionReturnPosition(
                    () => p + receiver.ErrorSeed * receiver.FinalError, 
                    () => true
                ), 
                MissileTargetPriority.GuidancePoint 
            ), 
            MissileTargetPriorityUse.ApplyIfHigherOrSamePriority
        );
    }

    public static ILocFile _locFile;

    public LaunchpadAbstract launchPad;

    public List<Missile> Missiles = new List<Missile>();

    private float _transmitDistance;

    public void Update()
    {
        // Decays the total by 10000 per second of frame time, then clamps it at zero; for example,
        // an accumulated 500 drains in 0.05 s.
        _transmitDistance -= Time.deltaTime * 10000f;
        _transmitDistance = Mathf.Max(0, _transmitDistance);
    }
}
