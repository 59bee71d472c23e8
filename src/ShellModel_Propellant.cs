/*
 * Derives a shell's propellant, length, volume, speed, reload and recoil figures from its modules
 * and diameter, given a speed multiplier. The constructor reads the module lists once, applies the
 * base bleed boost, then fills every stored property through GatherStats. The later methods
 * combine the stored PropellantEnergy and LengthTimesVolumeModifier with a rail draw or velocity,
 * turning draw into energy through StandardShellRecoilFactor, so speed, recoil and accuracy share
 * one energy scale.
 */
using System.Linq;
using SeltaVel.Ftd.AdvancedCannons;
using UnityEngine;

/// <summary>
/// This calculates all the values pertaining to the propellant.
/// Basic idea; different moduletypes and tweaks to shell values affect this, and things are either pretty complicated or have to be 'memoised'.
/// Instead, it depends on variables which are known ahead of time, and just sort of requires mashing all the modules in to a model.
/// </summary>
public class ShellModel_Propellant : IShellModel_Propellant
{
    IShellModelForSubClasses _shell;

    protected float PropellantEnergy { get; private set; }
    public float ShellVolume { get; private set; }
    public float ModuleVolume { get; private set; }
    public float ModuleVolumeModifier { get; private set; }
    public float ModuleVolumeWeakModifier { get; private set; }
    public float NormalisedVolumeOfPropellant { get; private set; }
    public float LengthTimesVolumeModifier { get; private set; }
    
    public float LengthOfShell { get; private set; }
    public float LengthOfShellCasing { get; private set; }
    public float PropellantLength { get; private set; }
    public float TotalLength { get; private set; }

    public float ShellLengthInModules { get; private set; }

    private bool _hasGravRam = false;

    public float PropellantAmount { get; private set; }

    public float SpeedModifier { get; private set; }
    public float BaseMuzzleVelocity { get; private set; }
    public float MaxRailDraw { get; private set; }
    public float ReloadTime { get; private set; }
    public float IntakeTime { get; private set; }
    public float CooldownTime { get; private set; }

    public float LengthOfModule => _shell.Diameter;

    public float StorageVolume => (LengthOfShell + LengthOfShellCasing) * _shell.Diameter * _shell.Diameter;

    public float MuzzleVelocity => BaseMuzzleVelocity * SpeedModifier;

    public ShellModel_Propellant(IShellModelForSubClasses shell, float speedModifier)
    {
        _shell = shell;
        _hasGravRam = shell.PartsAndMesh.ShellParts.Any(t => t.Type == ShellModuleType.GravitonRam);

        SpeedModifier = speedModifier;
        if (shell.PartsAndMesh.ShellParts.Any(t => t.Type == ShellModuleType.BaseBleed))
        {
            // The boost is added, not multiplied, and only once however many base bleed modules
            // there are.
            SpeedModifier += AdvCannonConstants.BaseBleederSpeedModifierBoost;
        }
        GatherStats();
    }
    
    /// <summary>
    /// Steps run in dependency order (lengths, then module counts and volume modifiers, then
    /// energy, velocity and timings); moving a line above its inputs would make it read zero.
    /// </summary>
    private void GatherStats()
    {
        int railCasingCount = _shell.PartsAndMesh.ShellCasingParts.Count(t => t.Type == ShellModuleType.RailCasing);
        float railShellIndent = AdvCannonConstants.RailCasingModifier * railCasingCount;

        // Only propellant casings count, and their amounts are summed, so casings with 1 and 0.5
        // give 1.5.
        PropellantAmount = _shell.PartParams.Parameters.Where(t => t.Type == ShellModuleType.PropellantCasing).Sum(t => t.PropellantAmount);
        PropellantLength = PropellantAmount * _shell.Diameter;
        LengthOfShell = _shell.PartsAndMesh.ShellParts.Sum(t => t.GetLength(_shell.Diameter));
        // Rounds down to five decimals, then trims 0.0001; for example propellant length 0.4 plus
        // one rail casing at diameter 0.2 gives 0.6, stored as 0.5999.
        LengthOfShellCasing = Mathf.Floor((PropellantLength +
                                                   (railCasingCount) *
                                                   _shell.Diameter) * 100000f) / 100000f - 0.0001f;
        ShellVolume = LengthOfShell * _shell.Diameter * _shell.Diameter * Mathf.PI / 4.0f;
        
        TotalLength = LengthOfShell + LengthOfShellCasing;
        // Each part's length is capped at the diameter, so this is at most the number of shell
        // parts; it must be nonzero, since velocity and the rail methods divide by
        // LengthTimesVolumeModifier.
        ShellLengthInModules = LengthOfShell / LengthOfModule;
        ModuleVolume = ShellConstants.ModuleVolume(_shell.Diameter);
        ModuleVolumeModifier = ShellConstants.VolumeToModifier(ModuleVolume);
        ModuleVolumeWeakModifier = ShellConstants.VolumeToWeakModifier(ModuleVolume);
        LengthTimesVolumeModifier = ModuleVolumeModifier * ShellLengthInModules;
        NormalisedVolumeOfPropellant = PropellantAmount * ModuleVolume;
        float casingLength = LengthOfShellCasing / LengthOfModule;
        float costFactor = 2 + ShellLengthInModules + casingLength * AdvCannonConstants.CasingCostModifier;

        PropellantEnergy = AdvCannonConstants.BaseGpEnergy * ModuleVolumeModifier * PropellantAmount;
        // Energy is linear in propellant, so four times the propellant gives twice the base
        // velocity, and no propellant gives zero.
        BaseMuzzleVelocity = Mathf.Sqrt(PropellantEnergy / LengthTimesVolumeModifier);
        ReloadTime = AdvCannonConstants.BaseReloadTime * ModuleVolumeModifier / ModuleVolumeWeakModifier * costFactor;
        
        MaxRailDraw = AdvCannonConstants.RailMaxShellDraw * ModuleVolumeModifier * (ShellLengthInModules + railShellIndent);

        IntakeTime = ReloadTime;
        CooldownTime = 3.75f * IntakeTime * Mathf.Pow(PropellantAmount, 0.35f) / (costFactor * AdvCannonConstants.BaseCoolDownIntakes);
    }

    public float GetBaseSpeedWithRailDraw(float draw)
    {
        // Uses the same draw-to-energy factor as GetRecoil, so speed and recoil rise together.
        float energy = PropellantEnergy + draw * StandardShellRecoilFactor;
        return Mathf.Sqrt(energy / LengthTimesVolumeModifier);
    }

    public float GetGravitonForce(float velocity)
    {
        if (!_hasGravRam)
        {
            return 0;
        }

        // Grows with the square of velocity, so doubling velocity quadruples the force.
        return SharedWeaponConstants.RecoilForce * LengthTimesVolumeModifier * Mathf.Pow(velocity / 1.5f, 2) /
            StandardShellRecoilFactor;
    }

    public float GetRailDrawAccuracyIncrease(float railDraw)
    {
        // Returns 1 with no draw and falls toward 0 as draw grows; a draw of RailMaxShellDraw
        // times LengthTimesVolumeModifier gives 1 / (1 + RailAccuracyModifier).
        return 1.0f / (1.0f + AdvCannonConstants.RailAccuracyModifier * railDraw / ((AdvCannonConstants.RailMaxShellDraw)  * LengthTimesVolumeModifier));
    }

    public float GetRecoil(float railDraw = 0)
    {
        // With no draw this is PropellantEnergy over the factor; each unit of draw adds one unit
        // of recoil.
        return (PropellantEnergy + railDraw * StandardShellRecoilFactor) / StandardShellRecoilFactor;
    }

    public float GetRecoilInaccuracyFactor(float recoil)
    {
        float scaledRecoil = AdvCannonConstants.BaseRecoil * ModuleVolumeModifier;
        float recoilRatio = recoil / scaledRecoil;
        // Starts at 1 for zero recoil and rises by RecoilInaccuracyIncrease per multiple of the
        // diameter-scaled base recoil.
        return 1 + AdvCannonConstants.RecoilInaccuracyIncrease * (recoilRatio);
    }

    private static float StandardShellRecoilFactor = (5 * AdvCannonConstants.BaseGpEnergy) / AdvCannonConstants.BaseRecoil;
}
