/*
 * Saved per-weapon firing settings: a bitmask of weapon slots, required accuracy, firing delay,
 * reload time and a minimum resource percentage, each held in a Var with its clamp range. Slot
 * bits are set and read with SetSlot and HasSlot, bit 0 standing for all slots, and
 * UpgradeWeaponSlot turns an older single slot number into this mask.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;

public class WeaponData : PrototypeSystem
{
    public static ILocFile _locFile;

    static WeaponData()
    {
        _locFile = SeltaVel.Localisation.Loc.GetFile("Weapons_Data");
    }

    /// <summary>
    /// UpgradeWeaponSlot converts older values, which hold one slot number, into this mask.
    /// </summary>
    [UpgradeIfDeprecated("2.6.0.3", typeof(WeaponData), "UpgradeWeaponSlot")]
    [LocalVariableScraped(0u, "###Weapons_ConstructableWeapon.Attribute_WeaponSlot", "Weapon slot", "Weapon slot flags")]
    public Var<int> WeaponSlotMask { get; set; } = new Var<int>(1);

    [LocalSliderScraped(1u, "###Weapons_ConstructableWeapon.Attribute_RequiredAccuracy", "Required accuracy {0}°", "The aiming inaccuracy below which the gun will fire", 0.01f, 180f, 0.01f)]
    public VarFloatClamp RequiredAccuracy { get; set; } = new VarFloatClamp(0.5f, 0.01f, 180f);

    [LocalSliderScraped(2u, "###Weapons_ConstructableWeapon.Attribute_FiringDelaySeconds", "Firing delay {0} seconds", "Set a pause between receiving the firing trigger and actually firing", 0f, 60f, 0.01f)]
    public VarFloatClamp FiringDelay { get; set; } = new VarFloatClamp(0, 0, 60);

    [LocalVariableScraped(3u, "###Weapons_ConstructableWeapon.Attribute_ReloadTime", "Reload time", "The reload time in seconds.")]
    public Var<float> SavedReloadTime { get; set; } = new Var<float>(2);

    [LocalSliderScraped(4u, "###Weapons_ConstructableWeapon.Attribute_MinAmmoPercentBeforeFiring", "Don't fire/reload below {0}% (materials/energy)", "Set a required minimum materials (or energy, depending on the weapon) stored before actually firing/reloading", 0.0f, 100f, 1f)]
    public VarFloatClamp MinResorucePercentBeforeFiring { get; set; } = new VarFloatClamp(0, 0, 100);

    public WeaponData(uint uniqueId) : base(uniqueId)
    {
    }

    /// <summary>
    /// C# masks the shift count to its low five bits, so slot should lie in 0..31; slot 32 would
    /// act on bit 0.
    /// </summary>
    public void SetSlot(int slot, bool isOn)
    {
        if (isOn)
        {
            WeaponSlotMask.Us |= (1 << slot);
        }
        else
        {
            WeaponSlotMask.Us &= ~(1 << slot);
        }
    }

    public bool HasSlot(int slot)
    {
        return HasSlot(WeaponSlotMask, slot);
    }
    public static bool HasSlot(int weaponSlotMask, int slot)
    {
        return (weaponSlotMask & (1 << slot)) != 0;
    }

    public string DescribeSlotMask()
    {
        // Exactly 1 means only bit 0, described as all slots; any other mask lists bits 1..31, so
        // 10 gives Slots 1, 3 and 0 gives an empty list.
        if (WeaponSlotMask == 1)
        {
            return _locFile.Get("String_All", "All");
        }

        var slots = new List<string>();
        for (int i = 1; i < 32; i++)
        {
            if (HasSlot(i))
            {
                slots.Add(i.ToString());
            }
        }
        string tip = _locFile.Get("String_Slots", "Slots {0}");
        return string.Format(tip, string.Join(", ", slots));
    }

    /// <summary>
    /// Returns the lowest set slot from 1 to 4, or 0 when none of those bits is set.
    /// </summary>
    public int GetOldWeaponSlot()
    {
        for (int i = 1; i < 5; i++)
        {
            if (HasSlot(i)) return i;
        }

        return 0; // All slots
    }

    public static void UpgradeWeaponSlot(object obj)
    {
        Var<int> orig;
        if ((orig = (obj as Var<int>)) != null)
        {
            // Keeps the old slot as a bit and adds bit 0: old slot 2 becomes (1<<2)|1 = 5, which
            // HasSlot reads as slots 0 and 2 and DescribeSlotMask as Slots 2.
            orig.Us = (1 << orig) | 1;
        }
        else
        {
            AdvLogger.LogError("Something is wrong in UpgradeIfDeprecated.");
        }
    }
}
