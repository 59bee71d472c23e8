/*
 * Effective time is 10 × speed modifier × shell length, multiplied by one plus the grav
 * compensator count, so two compensators triple it.
 */
using System.Linq;

public class ShellModel_EffectiveRange : IShellModel_EffectiveRange
{
    private float _effectiveTime;

    public ShellModel_EffectiveRange(IShellModelForSubClasses shell)
    {
        var length = shell.Propellant.LengthOfShell;
        var pow = shell.Propellant.SpeedModifier;

        _effectiveTime = 10f * pow * length * (1 + shell.PartsAndMesh.ShellParts.Count(t => t.Type == ShellModuleType.GravCompensator));
    }

    public float GetEffectiveTime()
    {
        return _effectiveTime;
    }
}
