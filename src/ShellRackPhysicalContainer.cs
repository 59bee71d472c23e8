/*
 * Tracks the shells held by one rack. It decides whether a shell fits by length, by an overall cap
 * and by a diameter-based count. It adds and removes shells while keeping a running material cost,
 * and lays rendered shells out in a stacked grid inside the rack. Shells leave from the front of
 * the list, and each pop re-renders the remaining shells one slot lower. Rack must be assigned
 * before shells are added or positioned, because both dereference it. A static helper builds a
 * tooltip describing the damage the loaded shells do when destroyed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Special.InfoStore;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime;
using SeltaVel.Localisation.Runtime.FileManagers;
using SeltaVel.Ui;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Displayer.Types;



public class ShellRackPhysicalContainer
{
    /// <summary>
    /// Shared by every instance and loaded once by the static constructor; it supplies the rack's
    /// error and tooltip texts.
    /// </summary>
    public static ILocFile _locFile;

    static ShellRackPhysicalContainer()
    {
        _locFile = Loc.GetFile("APS_ShellRackPhysicalContainer");
    }
    public ShellRackPhysicalContainer(AdvCannonAmmoClip ammoClip)
    {
        AmmoClip = ammoClip;

        ShellList = new List<ShellModel>();

        OrientationToAutoloader = new Vector3i(0, 0, 0);
    }
    public IShellRackModel Rack { get; set; }
    public AdvCannonAmmoClip AmmoClip { get; }
    public ReferenceToComponentId ShellMaterialComponentRef { get; set; }
    public Transform VisualisationTransform { get; set; }
    public List<ShellModel> ShellList { get; }
    public int ShellCount => ShellList.Count;
    public float LengthCapacity { get; set; }
    public bool RenderShells { get; set; }
    public float TotalShellCost { get; set; }
    public Vector3i OrientationToAutoloader { get; set; }


    /// <summary>
    /// Hard cap on shells; MaximumRoundCountForDiameter also never returns more than this.
    /// </summary>
    public int MaximumShellCount { get; set; } = 64;


    /// <summary>
    /// Converts the float diameter with Rounding.FloatMToIntMm into the integer unit that the 1000
    /// and 250 thresholds of the other overload are written against.
    /// </summary>
    public bool IsThereRoomForShell(ShellModel shell)
    {
        return IsThereRoomForShell(Rounding.FloatMToIntMm(shell.Diameter), shell.Propellant.TotalLength);
    }

    /// <summary>
    /// The checks run in order. Only a too-long shell posts a message to InfoStore; the count
    /// limits reject silently.
    /// </summary>
    public bool IsThereRoomForShell(int diameter,float length)
    {
        // The tolerance absorbs float error so that a shell whose length equals the capacity is
        // still accepted.
        double tolerance = 0.00001;
        if (length > LengthCapacity + tolerance)
        {
            InfoStore.Add(_locFile.Get("Error_ShellTooLong", "Shell is too long for the shell rack- and cannot be accepted!", true));
            return false;
        }
        if (ShellCount >= MaximumShellCount)
        {
            return false;
        }
        // The diameter limit already respects MaximumShellCount, so the check above only
        // short-circuits it.
        return ShellCount < MaximumRoundCountForDiameter(diameter);
    }

    /// <summary>
    /// Uses integer division. A zero diameter returns 0 rather than dividing by zero, and diameters
    /// over 1000 also yield 0, so no shell fits.
    /// </summary>
    public int MaximumRoundCountForDiameter(int diameter)
    {
        if (diameter == 0)
        {
            return 0;
        }

        // Worked examples: a diameter of 300 gives 1000/300 = 3 shells, while 200 gives 5, which
        // is doubled to 10.
        int result = 1000 / diameter;
        if (diameter <= 250)
        {
            // Up to two shells can fit in one col (side by side)
            result *= 2;
        }
        return Math.Min(MaximumShellCount, result);
    }

    /// <summary>
    /// Each shell adds its ammo cost divided by MaterialToAmmoRatio, the same amount GetNextShell
    /// later subtracts. Passing false leaves Rack.ShellCount unchanged.
    /// </summary>
    public void AddShell(ShellModel newShell, bool incrementCount = true)
    {
        ShellList.Add(newShell);
        TotalShellCost += (newShell.AmmoCost.GetAmmoCost()/GameConstants.MaterialToAmmoRatio);
        if (incrementCount)
        {
            Rack.ShellCount++;
        }

        if (VisualisationTransform != null)
        {
            if (RenderShells)
            {
                // The new shell sits at the last index, so it is drawn on top of the existing
                // stack.
                newShell.Rendering.RenderHere(VisualisationTransform, GetShellPosition(ShellList.Count - 1),ShellMaterialComponentRef);
            }
        }
    }


    /// <summary>
    /// Returns a rack-local position. Y starts at the bottom (-0.5) and climbs one diameter per
    /// level, and Z centres the shell along the length. For example, diameter 0.2 at index 3 gives
    /// level 1 and column 1, so x = 0.125 and y = -0.5 + 0.1 + 0.2 = -0.2. Diameter 0.5 at index 1
    /// gives y = 0.25.
    /// </summary>
    private Vector3 GetShellPosition(int shellIndex)
    {
        float diameter = Rack.Diameter;
        float centreZ = 0f + (LengthCapacity - 1f) / 2f;

        if(diameter <= 0.25f)
        {
            // Thin shells alternate between two columns to simulate double stacked racks.
            int stackLevel = Mathf.FloorToInt((float)(shellIndex / 2));
            int column = shellIndex % 2;
            float columnOffset = column == 0 ? -0.125f : 0.125f;
            return new Vector3(columnOffset, -0.5f + diameter / 2f + diameter * stackLevel, centreZ);
        }
        else
        {
            return new Vector3(0f, -0.5f + diameter / 2f + diameter * shellIndex, centreZ);
        }
    }

    /// <summary>
    /// Walks backwards so RemoveAt never shifts unvisited entries. Rack.ShellCount is not touched
    /// here.
    /// </summary>
    public void DiscardAll(bool registerShellsAsDestroyed)
    {
        for (int i = ShellList.Count - 1; i >= 0; i--)
        {
            ShellModel shellModel = ShellList[i];
            if (RenderShells)
            {
                shellModel.Rendering.Remove();
            }
            if (registerShellsAsDestroyed)
            {
                shellModel.PartsAndMesh.ShellDestroyed();
            }
            ShellList.RemoveAt(i);
        }
        TotalShellCost = 0;
    }

    /// <summary>
    /// Indexes element 0 directly, so an empty list throws. With popIt false the front shell is
    /// only peeked.
    /// </summary>
    public ShellModel GetNextShell(bool popIt)
    {
        ShellModel shellModel = ShellList[0];
        if (popIt)
        {
            ShellList.RemoveAt(0);
            if (RenderShells)
            {
                shellModel.Rendering.Remove();
            }
            if (VisualisationTransform)
            {
                // After removal every remaining shell moves down one index, so each is re-rendered
                // at its new position.
                for (int i = 0; i < ShellCount; i++)
                {
                    if (RenderShells)
                    {
                        ShellList[i].Rendering.RenderHere(VisualisationTransform, GetShellPosition(i), ShellMaterialComponentRef);
                    }
                }
            }
            // Clamped at zero so float drift in the running cost never leaves it negative.
            TotalShellCost = Mathf.Max(0f, TotalShellCost - shellModel.AmmoCost.GetAmmoCost()/GameConstants.MaterialToAmmoRatio);
        }
        return shellModel;
    }

    /// <summary>
    /// Returns false without adding the shell if material is required and not fully taken. Other
    /// reload types add the shell without charging anything.
    /// </summary>
    public bool LoadShell(ReloadType reloadType, ResourceStoreCollection resourceStores, ShellModel shell)
    {
        if (reloadType == ReloadType.UseMaterial)
        {
            float materialCost = shell.AmmoCost.GetAmmoCost()/GameConstants.MaterialToAmmoRatio;
            // Any difference between the requested and returned amount rejects the load.
            if (materialCost != resourceStores.TakeMaterialsWithTotalCheck(materialCost, true))
            {
                return false;
            }
        }
        AddShell(shell);
        shell.PartsAndMesh.ShellCreated();


        return true;
    }

    /// <summary>
    /// Reads the first shell's diameter, so an empty list throws. It adds a header line, then one
    /// line for each damage type above zero.
    /// </summary>
    public static void AppendDestructionToolTip(ProTip tip,List<ShellModel> shells, int width = 400)
    {
        float fraction = ShellConstants.GetDiameterClipExplosionFactor(shells.First().Diameter);


        float explosiveDamage = ShellConstants.GetClippedShellExplosiveDamage(shells,fraction);
        float empDamage = ShellConstants.GetClippedShellEmpDamage(shells,fraction);
        int fragmentCount = ShellConstants.GetClippedShellFragCount(shells);
        // At most 10 fragments are reported; fragment damage is computed from both the real and
        // the shown count.
        int shownFragmentCount = Mathf.Min(10, fragmentCount);
        float fragmentDamage = ShellConstants.GetClippedShellFragDamage(fragmentCount, shownFragmentCount, shells,fraction);

        if (explosiveDamage == 0f && empDamage == 0f && fragmentCount == 0)
        {
            tip.Add(Position.LeftArea, new ProTipSegment_Text(width, _locFile.Get("Tip_DoesNoDamageWhenDestroyed", "Does no damage when destroyed", true)));
        }
        else
        {
            tip.Add(Position.LeftArea, new ProTipSegment_Text(width, _locFile.Get("Tip_DamageDoneWhenDestroyed", "Damage done when destroyed", true)));
        }
        if (explosiveDamage > 0f)
        {
            tip.Add(Position.LeftArea, new ProTipSegment_Text(width, _locFile.Format("Tip_Explosive", "Explosive: <<{0}>> ({1}m radius)", new object[]
            {
                Rounding.R0(explosiveDamage),
                Rounding.R1(PayloadDerivedValues.GetExplosionRadius(explosiveDamage))
            })));
        }
        if (empDamage > 0f)
        {
            tip.Add(Position.LeftArea, new ProTipSegment_Text(width, _locFile.Format("Tip_EMP", "EMP: <<{0}>>", new object[]
            {
                Rounding.R0(empDamage)
            })));
        }
        if (fragmentCount > 0)
        {
            tip.Add(Position.LeftArea, new ProTipSegment_Text(width, _locFile.Format("Tip_Fragments", "Fragment count: <<{0}>>", new object[]
            {
                shownFragmentCount
            })));
            tip.Add(Position.LeftArea, new ProTipSegment_Text(width, _locFile.Format("Tip_FragmentDamage", "Fragment damage: <<{0}>> ({1} AP)", new object[]
            {
                Rounding.R0(fragmentDamage),
                SharedWeaponConstants.FragAP
            })));
        }
    }
}
