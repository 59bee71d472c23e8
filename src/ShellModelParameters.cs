/*
 * Keeps the caller's module list as given, plus a reversed copy with None-type modules removed, so
 * ShellParametersNoseFirst and ShellPartCount cover only real modules, nose first.
 */
using System.Collections.Generic;
using System.Linq;

public class ShellModelParameters
{
    public List<ShellModuleParams> Parameters { get; private set; }

    public List<ShellModuleParams> ShellParametersNoseFirst { get; private set; }

    public int ShellPartCount => ShellParametersNoseFirst.Count;

    public ShellModelParameters(List<ShellModuleParams> parameters)
    {
        Parameters = parameters;
        ShellParametersNoseFirst = new List<ShellModuleParams>(Parameters);
        ShellParametersNoseFirst.Reverse();
        ShellParametersNoseFirst = ShellParametersNoseFirst.Where(t => t.Type != ShellModuleType.None).ToList();
    }

}
