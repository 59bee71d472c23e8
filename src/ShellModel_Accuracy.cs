/*
 * Holds the shell's inaccuracy modifier, multiplied once by BaseBleederInaccuracyFactor when at
 * least one shell part is a base bleed; extra base bleed parts change nothing more.
 */
using System.Linq;
using SeltaVel.Ftd.AdvancedCannons;

public class ShellModel_Accuracy : IShellModel_Accuracy
{
    private IShellModelForSubClasses _shell;

    private float _relativeInaccuracy;

    public ShellModel_Accuracy(IShellModelForSubClasses shell, float inaccuracyModifier)
    {
        _shell = shell;
        _relativeInaccuracy = inaccuracyModifier;
        if (shell.PartsAndMesh.ShellParts.Any(
            t => t.Type == ShellModuleType.BaseBleed))
        {
            _relativeInaccuracy *= AdvCannonConstants.BaseBleederInaccuracyFactor;
        }
    }

    public float GetInaccuracyModifier()
    {
        return _relativeInaccuracy;
    }
}
