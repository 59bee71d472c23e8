using UnityEngine;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

/// <summary>
/// Base class for components that connect to a refinery still.
/// </summary>
public abstract class OilToFuelComponent : BlockComponent<FuelRefineryNode, FuelRefineryFeeler, FuelRefineryConnectedTypeInfo>
{
    /// <summary>
    /// Our loc file.
    /// </summary>
    public static ILocFile _locFile = Loc.GetFile("Refinery_OilToFuel");

    /// <summary>
    /// Passes the interaction to the still once linked; unlinked, nothing happens.
    /// </summary>
    public override void Secondary(Transform T)
    {
        if (LinkedUp)
            Node.GoverningBlock.Secondary(T);
    }

    public override string GetConnectionInstructions()
    {
        // The shared loc file serves every subclass, so all refinery parts show the same
        // instructions.
        return _locFile.Get("Return_Connect", "Connect to a refinery still.", true);
    }
}
