/*
 * Re-fits every packer connected to a CRAM cannon so that the mix of item types follows the ratios
 * in CramPackerSliderData. The static constructor resolves five item definitions from fixed GUIDs
 * and allocates six shared buckets. ApplyPackerRatios sorts the packers into those buckets by
 * connection count, computes a connection target for each type, and replaces each block in place.
 * The turret and whole-construct entry points just call it for each matching firing piece.
 */
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Avatar.Build.UndoRedo;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using SeltaVel.Ftd.Weapons;

public class CramPackerRefitter
{
    /// <summary>
    /// Bucket i holds the packers whose TotalConnections equals i+1. The buckets are static and are
    /// reused, so each call clears them first.
    /// </summary>
    protected static readonly System.Collections.Generic.List<CannonPackerAddon>[] Addons;

    protected static readonly ItemDefinition CompactorItem;

    protected static readonly ItemDefinition HardenerItem;

    protected static readonly ItemDefinition ExplosiveItem;

    protected static readonly ItemDefinition FragItem;

    protected static readonly ItemDefinition EmpItem;

    static CramPackerRefitter()
    {
        Addons = new System.Collections.Generic.List<CannonPackerAddon>[6];
        for (int i = 0; i < 6; i++)
        {
            Addons[i] = new System.Collections.Generic.List<CannonPackerAddon>();
        }
        // Each GUID is first resolved to a runtime id, and that id then yields the definition used
        // to replace blocks.
        int compactorId = Configured.i.Get<ModificationComponentContainerItem>().FindTheRuntimeId(new System.Guid("2ae437c8-afe6-4d6d-9562-0423227878b2"), out _);
        int hardenerId = Configured.i.Get<ModificationComponentContainerItem>().FindTheRuntimeId(new System.Guid("47c8ddc8-9dca-4363-a39e-95dd28008e30"), out _);
        int explosiveId = Configured.i.Get<ModificationComponentContainerItem>().FindTheRuntimeId(new System.Guid("4bd38234-b485-4a94-bc2d-d3fc80d89955"), out _);
        int fragId = Configured.i.Get<ModificationComponentContainerItem>().FindTheRuntimeId(new System.Guid("379c94e6-7f27-42ab-ab45-66e3533ecde8"), out _);
        int empId = Configured.i.Get<ModificationComponentContainerItem>().FindTheRuntimeId(new System.Guid("87142f81-71ce-4d60-9b81-4fe5674112db"), out _);
        CompactorItem = Configured.i.Get<ModificationComponentContainerItem>().FindUsingTheRuntimeId(compactorId);
        HardenerItem = Configured.i.Get<ModificationComponentContainerItem>().FindUsingTheRuntimeId(hardenerId);
        ExplosiveItem = Configured.i.Get<ModificationComponentContainerItem>().FindUsingTheRuntimeId(explosiveId);
        FragItem = Configured.i.Get<ModificationComponentContainerItem>().FindUsingTheRuntimeId(fragId);
        EmpItem = Configured.i.Get<ModificationComponentContainerItem>().FindUsingTheRuntimeId(empId);
    }

    public static void ApplyPackerRatios(CramPackerSliderData sliderData, CannonFiringPiece firingPiece)
    {
        System.Array.ForEach(Addons, delegate(System.Collections.Generic.List<CannonPackerAddon> I)
        {
            I.Clear();
        });
        int totalConnections = 0;
        // The node's component list provides the blocks. Anything that is not a packer addon, or
        // that has no connections, is skipped.
        foreach (BlockComponentBase block in ((CramNode)firingPiece.Node).ComponentList.Blocks)
        {
            if (!(block is CannonPackerAddon cannonPackerAddon) || cannonPackerAddon.TotalConnections == 0)
            {
                continue;
            }
            // TotalConnections must lie between 1 and 6 to index the buckets.
            Addons[cannonPackerAddon.TotalConnections - 1].Add(cannonPackerAddon);
            // The targets below are based on OwnNodeConnections, not on TotalConnections.
            totalConnections += cannonPackerAddon.OwnNodeConnections;
        }
        int ratioSum = sliderData.Sum;
        // Each type's share is total connections times its ratio over the ratio sum. For example,
        // 10 connections with ratios 1,1,2,0,0 give 2.5, 2.5, 5, 0 and 0.
        float compactorTarget = (float)totalConnections * sliderData.CompactorRatio / (float)ratioSum;
        float hardenerTarget = (float)totalConnections * sliderData.HardenerRatio / (float)ratioSum;
        float explosiveTarget = (float)totalConnections * sliderData.ExpRatio / (float)ratioSum;
        float fragTarget = (float)totalConnections * sliderData.FragRatio / (float)ratioSum;
        float empTarget = (float)totalConnections * sliderData.EmpRatio / (float)ratioSum;
        // Mathf.Round rounds halves to even, so in that example 2.5 becomes 2 and the targets are
        // 2, 2 and 5. If every ratio is zero, each target becomes NaN, every comparison fails, and
        // all packers become hardeners.
        compactorTarget = UnityEngine.Mathf.Round(compactorTarget);
        hardenerTarget = UnityEngine.Mathf.Round(hardenerTarget);
        explosiveTarget = UnityEngine.Mathf.Round(explosiveTarget);
        fragTarget = UnityEngine.Mathf.Round(fragTarget);
        empTarget = UnityEngine.Mathf.Round(empTarget);
        int compactorConnections = 0;
        int hardenerConnections = 0;
        int explosiveConnections = 0;
        int fragConnections = 0;
        int empConnections = 0;
        // The buckets are walked from fewest connections upward, so packers with the fewest
        // connections are assigned first and fill the compactor target first.
        for (int i = 0; i < 6; i++)
        {
            foreach (CannonPackerAddon packer in Addons[i])
            {
                ItemDefinition itemToUse;
                // Each packer gets the first type whose running count is still below its target.
                // It adds its whole OwnNodeConnections, so a target can be overshot.
                if (compactorConnections < compactorTarget)
                {
                    itemToUse = CompactorItem;
                    compactorConnections += packer.OwnNodeConnections;
                }
                else if (hardenerConnections < hardenerTarget)
                {
                    itemToUse = HardenerItem;
                    hardenerConnections += packer.OwnNodeConnections;
                }
                else if (explosiveConnections < explosiveTarget)
                {
                    itemToUse = ExplosiveItem;
                    explosiveConnections += packer.OwnNodeConnections;
                }
                else if (fragConnections < fragTarget)
                {
                    itemToUse = FragItem;
                    fragConnections += packer.OwnNodeConnections;
                }
                else if (empConnections < empTarget)
                {
                    itemToUse = EmpItem;
                    empConnections += packer.OwnNodeConnections;
                }
                else if (explosiveTarget > 0f)
                {
                    itemToUse = ExplosiveItem;
                }
                else if (fragTarget > 0f)
                {
                    itemToUse = FragItem;
                }
                else if (empTarget > 0f)
                {
                    itemToUse = EmpItem;
                }
                else
                {
                    itemToUse = HardenerItem;
                }
                // The block is swapped for the chosen item at the same position and rotation,
                // keeping its colour and using no mirroring.
                new ReplaceBlockCommand(packer.GetC(), packer.LocalPosition, packer.LocalRotation, itemToUse, packer.color, MirrorInfo.none).ApplyWithoutRegistering();
            }
        }
        // The pack time restarts from zero after the refit.
        firingPiece.PackTime = 0f;
    }

    public static void ApplyPackerRatiosToTurret(CramPackerSliderData sliderData, CannonFiringPiece firingPiece)
    {
        // The call runs once for each cannon firing piece in the restricted weapon list of this
        // piece's subconstruct.
        foreach (ConstructableWeapon weapon in ((IAllConstructBlock)firingPiece.SubConstruct).WeaponryRestricted.Weapons)
        {
            if (weapon is CannonFiringPiece turretFiringPiece)
            {
                ApplyPackerRatios(sliderData, turretFiringPiece);
            }
        }
    }

    public static void ApplyPackerRatiosToAll(CramPackerSliderData sliderData, CannonFiringPiece firingPiece)
    {
        // The call runs for each block in the main construct's CRAM firing piece store.
        foreach (CannonFiringPiece block in firingPiece.MainConstruct.iBlockTypeStorage.CRAMFiringPieceStore.Blocks)
        {
            ApplyPackerRatios(sliderData, block);
        }
    }
}
