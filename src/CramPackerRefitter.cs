using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Avatar.Build.UndoRedo;
using SeltaVel.Modding;
using SeltaVel.Modding.Containers;
using SeltaVel.Modding.Types;
using SeltaVel.Ftd.Weapons;

/// <summary>
/// Replaces packer blocks around a firing piece with the block type needed to match the ratios the
/// player chose.
/// </summary>
public class CramPackerRefitter
{
    protected static readonly System.Collections.Generic.List<CannonPackerAddon>[] Addons;

    protected static readonly ItemDefinition CompactorItem;

    protected static readonly ItemDefinition HardenerItem;

    protected static readonly ItemDefinition ExplosiveItem;

    protected static readonly ItemDefinition FragItem;

    protected static readonly ItemDefinition EmpItem;

    static CramPackerRefitter()
    {
        // Six buckets, one for each possible connection count from 1 to 6, so packers are handled
        // in order of how many connections they have.
        Addons = new System.Collections.Generic.List<CannonPackerAddon>[6];
        for (int i = 0; i < 6; i++)
        {
            Addons[i] = new System.Collections.Generic.List<CannonPackerAddon>();
        }
        int runtimeId = Configured.i.Get<ModificationComponentContainerItem>().FindTheRuntimeId(new System.Guid("2ae437c8-afe6-4d6d-9562-0423227878b2"), out _);
        int runtimeId2 = Configured.i.Get<ModificationComponentContainerItem>().FindTheRuntimeId(new System.Guid("47c8ddc8-9dca-4363-a39e-95dd28008e30"), out _);
        int runtimeId3 = Configured.i.Get<ModificationComponentContainerItem>().FindTheRuntimeId(new System.Guid("4bd38234-b485-4a94-bc2d-d3fc80d89955"), out _);
        int runtimeId4 = Configured.i.Get<ModificationComponentContainerItem>().FindTheRuntimeId(new System.Guid("379c94e6-7f27-42ab-ab45-66e3533ecde8"), out _);
        int runtimeId5 = Configured.i.Get<ModificationComponentContainerItem>().FindTheRuntimeId(new System.Guid("87142f81-71ce-4d60-9b81-4fe5674112db"), out _);
        CompactorItem = Configured.i.Get<ModificationComponentContainerItem>().FindUsingTheRuntimeId(runtimeId);
        HardenerItem = Configured.i.Get<ModificationComponentContainerItem>().FindUsingTheRuntimeId(runtimeId2);
        ExplosiveItem = Configured.i.Get<ModificationComponentContainerItem>().FindUsingTheRuntimeId(runtimeId3);
        FragItem = Configured.i.Get<ModificationComponentContainerItem>().FindUsingTheRuntimeId(runtimeId4);
        EmpItem = Configured.i.Get<ModificationComponentContainerItem>().FindUsingTheRuntimeId(runtimeId5);
    }

    public static void ApplyPackerRatios(CramPackerSliderData sliderData, CannonFiringPiece firingPiece)
    {
        System.Array.ForEach(Addons, delegate(System.Collections.Generic.List<CannonPackerAddon> I)
        {
            I.Clear();
        });
        int num = 0;
        foreach (BlockComponentBase block in ((CramNode)firingPiece.Node).ComponentList.Blocks)
        {
            // Packers with no connections are skipped and add nothing to the total.
            if (!(block is CannonPackerAddon cannonPackerAddon) || cannonPackerAddon.TotalConnections == 0)
            {
                continue;
            }
            Addons[cannonPackerAddon.TotalConnections - 1].Add(cannonPackerAddon);
            num += cannonPackerAddon.OwnNodeConnections;
        }
        int num2 = sliderData.Sum;
        // Each type's target is the connection total split by its ratio; with 12 connections and
        // ratios 1:1:0:2:0 the targets are 3, 3, 0, 6 and 0.
        float num3 = (float)num * sliderData.CompactorRatio / (float)num2;
        float num4 = (float)num * sliderData.HardenerRatio / (float)num2;
        float num5 = (float)num * sliderData.ExpRatio / (float)num2;
        float num6 = (float)num * sliderData.FragRatio / (float)num2;
        float num7 = (float)num * sliderData.EmpRatio / (float)num2;
        // Targets are rounded separately, so they may not add up to the connection total.
        num3 = UnityEngine.Mathf.Round(num3);
        num4 = UnityEngine.Mathf.Round(num4);
        num5 = UnityEngine.Mathf.Round(num5);
        num6 = UnityEngine.Mathf.Round(num6);
        num7 = UnityEngine.Mathf.Round(num7);
        int num8 = 0;
        int num9 = 0;
        int num10 = 0;
        int num11 = 0;
        int num12 = 0;
        for (int i = 0; i < 6; i++)
        {
            foreach (CannonPackerAddon item in Addons[i])
            {
                ItemDefinition itemToUse;
                // A packer's connections are added only after the choice is made, so a type can go
                // past its target by up to one packer's connections.
                if (num8 < num3)
                {
                    itemToUse = CompactorItem;
                    num8 += item.OwnNodeConnections;
                }
                else if (num9 < num4)
                {
                    itemToUse = HardenerItem;
                    num9 += item.OwnNodeConnections;
                }
                else if (num10 < num5)
                {
                    itemToUse = ExplosiveItem;
                    num10 += item.OwnNodeConnections;
                }
                else if (num11 < num6)
                {
                    itemToUse = FragItem;
                    num11 += item.OwnNodeConnections;
                }
                else if (num12 < num7)
                {
                    itemToUse = EmpItem;
                    num12 += item.OwnNodeConnections;
                }
                else if (num5 > 0f)
                {
                    itemToUse = ExplosiveItem;
                }
                else if (num6 > 0f)
                {
                    itemToUse = FragItem;
                }
                else if (num7 > 0f)
                {
                    itemToUse = EmpItem;
                }
                else
                {
                    itemToUse = HardenerItem;
                }
                new ReplaceBlockCommand(item.GetC(), item.LocalPosition, item.LocalRotation, itemToUse, item.color, MirrorInfo.none).ApplyWithoutRegistering();
            }
        }
        // Resets PackTime on the firing piece after the packers are replaced.
        firingPiece.PackTime = 0f;
    }

    public static void ApplyPackerRatiosToTurret(CramPackerSliderData sliderData, CannonFiringPiece firingPiece)
    {
        foreach (ConstructableWeapon weapon in ((IAllConstructBlock)firingPiece.SubConstruct).WeaponryRestricted.Weapons)
        {
            if (weapon is CannonFiringPiece firingPiece2)
            {
                ApplyPackerRatios(sliderData, firingPiece2);
            }
        }
    }

    public static void ApplyPackerRatiosToAll(CramPackerSliderData sliderData, CannonFiringPiece firingPiece)
    {
        foreach (CannonFiringPiece block in firingPiece.MainConstruct.iBlockTypeStorage.CRAMFiringPieceStore.Blocks)
        {
            ApplyPackerRatios(sliderData, block);
        }
    }
}
