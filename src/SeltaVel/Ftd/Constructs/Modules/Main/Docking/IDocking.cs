/*
 * Splits docking into a full interface and a restricted one. The full one adds a single
 * mothership-or-standard decision on top of the restricted set, which covers tractor-beam
 * targeting state and the current layer.
 */
using SeltaVel.Core.Unity;

namespace SeltaVel.Ftd.Constructs.Modules.Main.Docking
{
    public interface IDocking : IDockingRestricted, Modding.IFullModuleInterface
    {

        void ConsiderWhetherMothershipOrStandard();
    }
    
    public interface IDockingRestricted : Modding.IRestrictedModuleInterface
    {
        bool IsThisConstructCurrentlyTractoringUs(MainConstruct constructPotentiallyTargettingUs);

        TractorBeam TractorBeamTargettingUs { get; }

        bool AmIBeingTractored();

        bool AmITargetOfBeam();

        /// <summary>
        /// SetAsTractorBeamTarget and NoLongerTractorBeamTarget each take the beam itself as their
        /// argument.
        /// </summary>
        void SetAsTractorBeamTarget(TractorBeam stub);

        void NoLongerTractorBeamTarget(TractorBeam stub);

        Layers CurrentLayer { get; }
    }
}
