/*
 * Governing block of a sail. On start it creates three carried arrows (green good force, red bad
 * force, white wind) and spawns the sail model, which subclasses replace. Once on a construct, it
 * registers as a sender in the sail node set, in the sail stores and for fixed updates. There
 * FixedPhysics shows the arrows only while the build tool is active and forwards winch settings
 * from its node to the sail each step.
 */
using System.Collections.Generic;
using SeltaVel.Common.CarriedObjects;
using SeltaVel.Core.Timing;
using SeltaVel.Effects.Creators;
using SeltaVel.Ftd.Avatar.Build;
using UnityEngine;

public class SailBlock : Block, IGoverningBlock<SailNode>
{
    public Sail sail;
    public ICarriedObjectReference good;
    public ICarriedObjectReference bad;
    public ICarriedObjectReference wind;

    /// <summary>
    /// Set by the node set. It holds mast and boom dimensions and any winches found by the last
    /// feeler pass.
    /// </summary>
    public SailNode Node { get; set; }

    public INode NodeInterface { get { return Node; } }

    public override void BlockStart()
    {
        base.BlockStart();

        good = CarryThisWithUs(new ArrowMaker(GameWorldPosition,GameWorldRotation)
        {
            Color = ArrowColor.green,
            OriginAtFront = false
        }.MakeArrow(), LevelOfDetail.High);
        bad = CarryThisWithUs(new ArrowMaker(GameWorldPosition,GameWorldRotation)
        {
            Color = ArrowColor.red,
            OriginAtFront = false
        }.MakeArrow(), LevelOfDetail.High);
        wind = CarryThisWithUs(new ArrowMaker(GameWorldPosition,GameWorldRotation)
        {
            Color = ArrowColor.white,
            OriginAtFront = true
        }.MakeArrow(), LevelOfDetail.High);

        SpawnSail();
    }

    protected virtual void SpawnSail()
    {
        sail = R_Blocks.SailBlockSail.InstantiateACopy(GameWorldPosition, GameWorldRotation, Vector3.zero, Quaternion.identity);
        ICarriedObjectReference carried = CarryThisWithUs(sail.gameObject, LevelOfDetail.SuperHigh);
        carried.SetLocalPosition(new Vector3(0f, -0.42f, +0.35f));
        carried.AllowShrinking = false;

        // Expects the sail prefab to have a child named wood with a skinned mesh renderer;
        // otherwise Find or GetComponent fails.
        carried.ObjectItself.transform.Find("wood").GetComponent<SkinnedMeshRenderer>().sharedMaterial = item.GetMaterial();
    }

    /// <summary>
    /// Tracks arrow visibility so SetActive is called only on a change, not every step.
    /// </summary>
    bool linesActive = true;
    public void FixedPhysics(ITimeStep dt)
    {
        if(sail)
        {
            // Arrows are visible only while the build singleton exists and is active.
            if(cBuild.GetSingleton() != null && !cBuild.GetSingleton().IsInactive())
            {
                if(!linesActive)
                {
                    linesActive = true;
                    good.SetActive(true);
                    bad.SetActive(true);
                    wind.SetActive(true);
                }
                // A zero vector has no direction, so the previous forward is kept while the length
                // still drops to zero.
                if(sail.goodForce != Vector3.zero)
                    good.SetForward(sail.goodForce);

                Vector3 size = good.ObjectItself.transform.localScale;

                size.z = sail.goodForce.magnitude;
                good.SetScale(size);

                if(sail.badForce != Vector3.zero)
                    bad.SetForward(sail.badForce);

                size = bad.ObjectItself.transform.localScale;
                size.z = sail.badForce.magnitude;
                bad.SetScale(size);
                // Only the bad-force arrow is moved to the sail centre.
                bad.SetPosition(sail.GetCentralPosition());

                wind.SetForward(sail.windForce);
            }
            else
            {
                if(linesActive)
                {
                    linesActive = false;
                    good.SetActive(false);
                    bad.SetActive(false);
                    wind.SetActive(false);
                }
            }
        }
        // A missing winch counts as fully out at 1; for example, a lone boom winch at 0.3 gives
        // (0.3, 1). SetWinchSettings dispatches only when these differ from the last values.
        if(Node != null && Node.boomWinch != null && Node.mastWinch != null)
        {
            sail.SetWinchSettings(Node.boomWinch.WinchSetting, Node.mastWinch.WinchSetting);
        }
        else if(Node != null && Node.boomWinch != null)
        {
            sail.SetWinchSettings(Node.boomWinch.WinchSetting, 1f);
        }
        else if(Node != null && Node.mastWinch != null)
        {
            sail.SetWinchSettings(1f, Node.mastWinch.WinchSetting);
        }
        else
        {
            sail.SetWinchSettings(1f,1f);
        }
    }

    /// <summary>
    /// Add and remove mirror each other across four registries, so the block is detached from all
    /// of them when lost.
    /// </summary>
    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        if(change.IsAvailableToConstruct)
        {
            MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<SailNodeSet>().AddSender(this);
            GetConstructableOrSubConstructable().iBlockTypeStorageSpecific.SailStore.Add(this);
            GetConstructable().SchedulerRestricted.RegisterForFixedUpdate(FixedPhysics);
            MainConstruct.iBlockTypeStorage.SailBlockStore.Add(this);
        }
        else if(change.IsLostToConstructOrConstructLost)
        {
            MainConstruct.NodeSetsRestricted.DictionaryOfAllSets.Get<SailNodeSet>().RemoveSender(this);
            GetConstructableOrSubConstructable().iBlockTypeStorageSpecific.SailStore.Remove(this);
            GetConstructable().SchedulerRestricted.UnregisterForFixedUpdate(FixedPhysics);
            MainConstruct.iBlockTypeStorage.SailBlockStore.Remove(this);

        }
    }
}
