/*
 * Ammo cost is summed over all parts, not only shell parts. Each part adds RelativeAmmoCost ×
 * ModuleVolumeModifier × BaseAmmoCost × length/diameter, so a part as long as it is wide with
 * relative cost 1 adds exactly ModuleVolumeModifier × BaseAmmoCost. Material cost divides the
 * total by MaterialToAmmoRatio.
 */
using SeltaVel.Ftd.AdvancedCannons;
using UnityEngine;

public class ShellModel_AmmoCost : IShellModel_AmmoCost
{
    private float _ammoCost;

    public ShellModel_AmmoCost(IShellModelForSubClasses shell)
    {
        _ammoCost = 0;
        var modifierPerLength = shell.Propellant.ModuleVolumeModifier * AdvCannonConstants.BaseAmmoCost;
        foreach (var module in shell.PartsAndMesh.AllParts)
        {
            _ammoCost += (module.RelativeAmmoCost * modifierPerLength) * (module.GetLength(shell.Diameter) / shell.Diameter);
            
        }
    }

    public float GetAmmoCost()
    {
        return _ammoCost;
    }

    public float GetMaterialCost()
    {
        return _ammoCost / GameConstants.MaterialToAmmoRatio;
    }
}
