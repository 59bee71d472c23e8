/*
 * Describes one shell module: its placement, loaders, text and the relative multipliers that other
 * shell code combines by length.
 */
using System.Linq;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Ftd.AdvancedCannons;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

using UnityEngine;

/// <summary>
/// A module that makes up part of a shell.
/// </summary>
public class ShellModule
{
    /// <summary>
    /// Kinetic, armour piercing and speed values are fixed here, while inaccuracy, ammo cost,
    /// maximum length and detectability start at 1 and can be changed later; the loader must be
    /// non-null because its name builds the mesh loader.
    /// </summary>
    public ShellModule(string name, string description, GameObjectLoader loader, ShellPlacement placement, float relativeKinetic,
                       float relativeArmourPiercing, float relativeSpeedModifier, float healthModifier)
    {
        RelativeKineticDamage = relativeKinetic;
        RelativeArmourPiercing = relativeArmourPiercing;
        RelativeSpeedModifier = relativeSpeedModifier;
        
        Name = name;
        Description = description;
        GameObjectLoader = loader;
        MeshLoader = new MeshLoader(loader.GetName());
        Placement = placement;

        RelativeInaccuracyModifier = 1;
        RelativeAmmoCost = 1;
        MaximumLength = 1;
        DetectabilityFactor = 1;
        HealthModifier = healthModifier;
    }

    public static ILocFile _locFile =
        Loc.GetFile("APS_ShellModule");

    public ShellModuleType Type;
    public ShellPlacement Placement;
    public GameObjectLoader GameObjectLoader = null;
    public MeshLoader MeshLoader = null;
    public string Name = "";
    public string Description = "";
    public ShellModuleParams DefaultParameters = new ShellModuleParams();


    public float HealthModifier { get; set; }

    public float GetLength(float diameter)
    {
        // A module is as long as the shell is wide unless that exceeds its maximum length: at
        // diameter 0.5 with the default maximum of 1 it is 0.5, at diameter 2 it is 1.
        return Mathf.Min(diameter, MaximumLength);
    }

    public float RelativeKineticDamage { get; private set; }
    public float RelativeArmourPiercing { get; private set; }
    public float RelativeSpeedModifier { get; private set; }
    public float RelativeInaccuracyModifier { get; set; }
    public float RelativeAmmoCost { get; set; }
    public float MaximumLength { get; set; }
    public float DetectabilityFactor { get; set; }
}
