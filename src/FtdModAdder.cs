/*
 * Kick subscribes AddModules to ModdingEvents.AddYourModules once; _kicked is never cleared, so
 * later calls do nothing. When the event fires, seven modification container types are built for
 * the supplied directory and added to the container dictionary.
 */
using SeltaVel.Modding;
using SeltaVel.Core.Collections;
using SeltaVel.Modding.Containers;

public static class FtdModAdder
{
    private static bool _kicked = false;
    public static void Kick()
    {
        if (!_kicked)
        {
            _kicked = true;
            ModdingEvents.AddYourModules += AddModules;
        }
    }
    public static void AddModules(IDictionaryOfTypedTypes<IComponentContainer> container, string directory)
    {
        container.Add(new ModificationComponentContainerItem(directory));
        container.Add(new ModificationComponentContainerItemDuplcateAndChange(directory));
        container.Add(new ModificationComponentContainerItemReplace(directory));
        container.Add(new ModificationComponentContainerInventoryTab(directory));
        container.Add(new ModificationComponentContainerCharItem(directory));
        container.Add(new ModificationComponentContainerInfoSign(directory));
        container.Add(new ModificationComponentContainerPrefab(directory));
    }
}
