/*
 * Exposes starting a scrap with a scrap type and a choice between Dump and DontDump.
 */
using SeltaVel.Modding;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Scrapping
{
    public interface IScrappingRestricted : IRestrictedModuleInterface
    {
        void StartScrap(enumScrapType type, enumDumpType dumpType);
    }

    public enum enumDumpType
    {
        Dump,
        DontDump
    }
}
