/*
 * Armour piercing is the modifier times a velocity times BaseApPerMs, by default taken at the
 * propellant's muzzle velocity.
 */
using SeltaVel.Ftd.AdvancedCannons;

public class ShellModel_ArmourPierce : IShellModel_ArmourPierce
{
    private IShellModelForSubClasses _shell;

    public float ArmourPiercingModifier { get; protected set; }

    public ShellModel_ArmourPierce(IShellModelForSubClasses shell, float armourPiercing)
    {
        _shell = shell;
        this.ArmourPiercingModifier = armourPiercing;
    }

    public float GetArmourPiercing()
    {
        return GetArmourPiercing(_shell.Propellant.MuzzleVelocity);
    }

    /// <summary>
    /// Linear in velocity, so halving the velocity halves the armour piercing.
    /// </summary>
    public float GetArmourPiercing(float velocity)
    {
        return ArmourPiercingModifier * velocity * AdvCannonConstants.BaseApPerMs;
    }
}
