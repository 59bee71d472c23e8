/*
 * Describes a generator block. While it is part of a construct, it adds its volume to the
 * construct's RTG volume, registers in the RTG store and adds body heat. Losing it reverses each
 * of these. Energy per second in the tooltip and tech info is the base per-volume rate times the
 * block's occupied array positions. The heat shown is ten per position, the same amount passed to
 * the heat tracker.
 */
using System.Collections.Generic;
using SeltaVel.Ftd.Constructs.Modules.Main.Power;
using SeltaVel.PlayerProfiles;
using UnityEngine;

public class RTG : Block
{

    public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;
    /// <summary>
    /// Loads the localisation file once per type. Each text lookup below falls back to the inline
    /// English string given with its key.
    /// </summary>
    static RTG()
    {
        _locFile = SeltaVel.Localisation.Loc.GetFile("Resources_RTG");
    }
    protected override void AppendToolTip(SeltaVel.Ui.Tips.ProTip tip)
    {
        base.AppendToolTip(tip);
        tip.SetSpecial_Name(_locFile.Get("SpecialName", "Radioisotope Thermoelectric Generator (RTG)"), _locFile.Get("SpecialDescription", "RTGs generate endless streams of energy for batteries"));
        tip.InfoOnly = true;
        tip.Add(SeltaVel.Ui.Tips.Position.main, _locFile.Format("Return_CreatesEnergyPer", "Creates <<{0} energy per second>> and puts it straight into batteries", 
            ConstructablePowerManager._baseEnergyPerVolumeOfRtgPerSecond * item.SizeInfo.ArrayPositionsUsed));
    }
    /// <summary>
    /// Add and remove use identical amounts, so volume and heat return to their prior totals when
    /// the block leaves. For example, a 3-position block adds 3 volume and 30 heat, then subtracts
    /// both.
    /// </summary>
    public override void StateChanged(IBlockStateChange change)
    {
        base.StateChanged(change);

        if (change.IsAvailableToConstruct)
        {
            MainConstruct.PowerUsageCreationAndFuelRestricted.RtgVolume += item.SizeInfo.ArrayPositionsUsed;
            MainConstruct.iBlockTypeStorage.RTGStore.Add(this);
            MainConstruct.HotObjectsRestricted.AddASimpleSourceOfBodyHeat(item.SizeInfo.ArrayPositionsUsed * 10);
        }
        else if (change.IsLostToConstructOrConstructLost)
        {
            MainConstruct.PowerUsageCreationAndFuelRestricted.RtgVolume -= item.SizeInfo.ArrayPositionsUsed;
            MainConstruct.iBlockTypeStorage.RTGStore.Remove(this);
            MainConstruct.HotObjectsRestricted.RemoveASimpleSourceofBodyHeat(item.SizeInfo.ArrayPositionsUsed * 10);
        }
    }

    /// <summary>
    /// Display copy of the heat amount used in StateChanged; for example, 2 positions gives 20.
    /// </summary>
    float HeatChange
    {
        get
        {
            return item.SizeInfo.ArrayPositionsUsed * 10;
        }
    }

    public override BlockTechInfo GetTechInfo() => new BlockTechInfo().AddSpec(_locFile.Get("TechInfo_EnergyGeneratedPer", "Energy generated per second"), ConstructablePowerManager._baseEnergyPerVolumeOfRtgPerSecond * item.SizeInfo.ArrayPositionsUsed)
        .AddStatement(_locFile.Format("TechInfo_IrDetectionRange", "Adds {0}{1} to body temperature of the vehicle. This will have a small impact on IR detection range from all angles.", HeatChange, "°C/m³"));
}
