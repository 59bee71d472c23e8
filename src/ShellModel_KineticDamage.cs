using System.Linq;
using SeltaVel.Ftd.AdvancedCannons;

/// <summary>
/// This calculates all the values pertaining to kinetic damage.
/// Basic idea; different moduletypes and tweaks to shell values affect this, and things are either pretty complicated or have to be 'memoised'.
/// Instead, it depends on variables which are known ahead of time, and just sort of requires mashing all the modules in to a model.
/// </summary>
public class ShellModel_KineticDamage : IShellModel_KineticDamage
{
    IShellModelForSubClasses _shell;
    bool _applyAsMeleeDamage;

    public float KineticDamageModifier { get; protected set; }

    public ShellModel_KineticDamage(IShellModelForSubClasses shell, float kineticDamageModifier)
    {
        _shell = shell;

        // Any HollowPoint module anywhere in the shell switches damage to melee, even when it is
        // not the last module.
        _applyAsMeleeDamage = shell.PartsAndMesh.ShellParts.Any(t => t.Type == ShellModuleType.HollowPoint);

        KineticDamageModifier = kineticDamageModifier;
        // The graviton ram multiplies the modifier once, however many ram modules are present.
        if (shell.PartsAndMesh.ShellParts.Any(t => (t.Type == ShellModuleType.GravitonRam)))
        {
            KineticDamageModifier *= AdvCannonConstants.GravRamDamageFactor;
        }
    }


    public bool ApplyAsMeleeDamage()
    {
        return _applyAsMeleeDamage;
    }

    public float GetKineticDamage()
    {
        return GetKineticDamage(_shell.Propellant.MuzzleVelocity);
    }

    /// <summary>
    /// Damage grows linearly with velocity, so halving speed halves kinetic damage.
    /// </summary>
    public float GetKineticDamage(float velocity)
    {
        float baseVal = _shell.DamageMultiplier * _shell.Propellant.LengthTimesVolumeModifier * velocity * KineticDamageModifier *
               AdvCannonConstants.BaseKineticDamage;
        // A hollow point tip skips the diameter-based payload factor; Last() throws if ShellParts
        // is empty.
        if (_shell.PartsAndMesh.ShellParts.Last().Type == ShellModuleType.HollowPoint)
            return baseVal;

        return baseVal * PayloadDerivedValues.GetKineticDamageFactor(_shell.Diameter);
    }

}
