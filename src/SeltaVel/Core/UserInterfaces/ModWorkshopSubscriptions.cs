/*
 * Specialises the workshop subscription list for mods, pairing mod uploads with ModFileChecker.
 */
using SeltaVel.Ftd.Steam.UIs.Routines.PlanetsAndMods;

namespace SeltaVel.Core.UserInterfaces
{
    public class ModWorkshopSubscriptions : RetriveListBase<WorkshopModUpload, ModFileChecker>
    {
        protected override enumWorkshopType Type => enumWorkshopType.MOD;
    }
}
