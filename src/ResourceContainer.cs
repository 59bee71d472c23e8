/*
 * Implements a material storage block whose capacity joins the shared material packet of the
 * construct's force. ItemSet fixes capacity and BlockStart fetches the shared store, so both must
 * run before StateChanged adds or removes that capacity. The block's own quantity is the store's
 * fill fraction times its capacity. The tooltip shows a fill bar and, when the team holds global
 * material, offers a gift of up to 10000 outside battle.
 */
using System;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using UnityEngine;

public class ResourceContainer : Block
{

    public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;
    static ResourceContainer()
    {
        _locFile = SeltaVel.Localisation.Loc.GetFile("Resources_Container");
    }
    /// <summary>
    /// Share of pooled material attributed to this block; for example, a half-full store and
    /// capacity 1000 gives 500.
    /// </summary>
    protected float Quantity => _materialStore.Fraction * Capacity;
    public float Capacity { get; private set; } = 1000;
    private IResourcePacket _materialStore;

    public override void ItemSet()
    {
        base.ItemSet();
        // Uses N if set, otherwise the occupied positions. For example, a 4-position block with a
        // per-volume constant of 500 gives 2000.
        Capacity = item.Code.Variables.GetFloat("N", item.SizeInfo.ArrayPositionsUsed) * SeltaVel.PlayerProfiles.ConfigurableConstantsNow.Instance.FinalConstants.GetValue<SeltaVel.PlayerProfiles.RawResourceStoragePerVolumeAttribute>();
    }

    public override void BlockStart()
    {
        base.BlockStart();
        _materialStore = MainConstruct.GetForce().Material;
    }

    /// <summary>
    /// Redistribute asks how much would not fit elsewhere: capacity minus free headroom, floored at
    /// zero. Capacity 1000 with headroom 300 gives 700; with headroom 1500 it gives 0. Unknown
    /// types log once and fall back to the destructive value.
    /// </summary>
    protected override float GetContentMaterialCost(ContentsCostType queryType)
    {
        switch (queryType)
        {
            case ContentsCostType.Destructive:
                return Quantity;
            case ContentsCostType.Redistribute:
                return Mathf.Max(0, Capacity - _materialStore.HeadRoom);
            default:
                SeltaVel.Core.Logger.AdvLogger.LogError($"Unknown query type {queryType}", SeltaVel.Core.Logger.LogOptions.OnlyOnce);
                return Quantity;
        }
    }



    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);
        MainConstruct.iBlockTypeStorage.ResourceContainers.AddRemove(change, this);
        if (change.IsNewlyPlaced)
        {
            _materialStore.AddStorage(Capacity, 0);
        }
        else if (change.IsAvailableToConstruct)
        {
            _materialStore.AddStorage(Capacity, 0);
        }
        else if (change.KilledOrSeparated)
        {
            // Killed or separated drops storage and loses some material. A construct taken out of
            // play keeps its storage unchanged.
            _materialStore.RemoveStorageLoseSome(Capacity);
        }
        else if (change.ConstructTakenOutOfPlay)
        {
        }
        else if (change.IsLostToConstructOrConstructLost)
        {
            // Other losses remove capacity while moving contents into the remaining storage.
            _materialStore.RemoveStorageRedistribute(Capacity);
        }
    }
    protected override void AppendToolTip(SeltaVel.Ui.Tips.ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Material container"), _locFile.Get("SpecialDescription", "Holds material for building, processing, repairing and transporting"));
        tip.Add(SeltaVel.Ui.Tips.Position.main, new SeltaVel.Ui.Tips.ProTipSegment_BarWithTextOnIt(_locFile.Format("Tip_MaterialAmount",
                "Material: {0}",
            _materialStore.ToString()), _materialStore.Fraction));
        // Team-wide material, not this construct's. Zero or less makes the tip info-only with no
        // gift offer.
        var empireResources = SeltaVel.Ftd.Planets.Instances.Resources.ResourceManager.GetResourceStore(GAME_STATE.MyTeam).Material.Quantity;
        if (empireResources > 0)
        {
            tip.Add(SeltaVel.Ui.Tips.Position.bottom, _locFile.Format(
            "Tip_EmpireHasGloballyAccessibleCommodities",
            "Your empire has {0} globally accessible commodities. These are produced in Refineries sitting on >{1} material stockpiles.",
                    empireResources.ToLargeReadable(),
                    GameConstants.MaterialNeededToRunRefinery.ToLargeReadable()));
            if (SeltaVel.FromTheDepths.Game.Battle.BattleOrchestrator.Battling)
            {
                tip.SetSpecial_Interaction(_locFile.Get(
                        "Tip_CannotGiftMaterialsInBattle",
                     "<!You cannot gift materials in battle!!>"));
                tip.InfoOnly = true;
            }
            else
            {
                tip.SetSpecial_Interaction(_locFile.Format(
                    "Tip_PressQToGift",
                    "Press <<Q>> to global gift {0} commodities to this container. You can also do this from the map or fleet control interface. F5 toggles the automatic gifting of" +
                        " commodities by your Avatar to whatever vehicle he is on. <!Note that you cannot do this in battle!>", Math.Min(empireResources, 10000).ToLargeReadable()));

                tip.InfoOnly = false;
            }
        }
        else
        {
            tip.InfoOnly = true;
        }
    }
    public override void Secondary(Transform t)
    {
        // Requests a gift of 10000 to this construct's force through the fleet sync, not through
        // this container's store.
        FleetForceChangeSync.Instance.Gift(MainConstruct.GetForce(), 10000);
    }
    public override BlockTechInfo GetTechInfo() => new BlockTechInfo().AddSpec(_locFile.Get("TechInfo_MaterialStorage", "Material Storage"), Capacity);
}
