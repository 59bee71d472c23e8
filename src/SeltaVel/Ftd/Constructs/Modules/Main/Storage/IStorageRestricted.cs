/*
 * Gives restricted access to a construct's fuel and ammo storage systems.
 */
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Storage
{
    public interface IStorageRestricted : IRestrictedModuleInterface
    {
        IStorageSystem Fuel { get; }

        IStorageSystem Ammo { get; }
    }
}
