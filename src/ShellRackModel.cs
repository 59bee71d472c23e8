/*
 * Standard rack with no firing phases. Whenever the chamber is empty and the reload timer has
 * elapsed, the next shell moves from the first non-empty container into the chamber. Saved
 * container contents are restored clip by clip.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using UnityEngine;

public class ShellRackModel : ShellRackModelAbstract
{
    public ShellRackModel(ShellRackData shellRackData, float lengthCapacity, bool allowLoadingWithoutClip)
        : base(shellRackData, lengthCapacity, allowLoadingWithoutClip)
    {
    }

    public override bool LoadShellIfPossible()
    {
        // ShellCount is left unchanged by chambering because the shell only moves within the rack.
        if (this.LoadedShell != null || this.ContainerCount == 0 || !this.ReadyToLoad)
            return false;
        foreach (ShellRackPhysicalContainer container in this.Containers)
        {
            if (container.ShellCount > 0)
            {
                this.LoadedShell = container.GetNextShell(true);
                return true;
            }
        }
        return false;
    }

    protected override bool LoadContainers(ReloadType reloadType, ResourceStoreCollection resourceStores)
    {
        foreach (ShellRackPhysicalContainer container in this.Containers)
        {
            // The first clip that cannot restore its shells aborts loading and returns false.
            if (!container.AmmoClip.LoadSavedShells(reloadType, resourceStores))
                return false;
        }
        return true;
    }
}
