/*
 * Registers seven detection-related timing profiles under a single grouping when the module is
 * added to a profile collection. The grouping and each profile are named through lookups in one
 * localisation file, and each lookup passes a key plus an English text. The file is fetched once
 * by the static constructor, so it is ready before any instance's OnAdd runs. Each profile
 * property stays null until OnAdd assigns it.
 */
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Profiling;
using SeltaVel.Profiling.ProfileTypes;

namespace SeltaVel.Ftd.Blocks.Ai.Mainframe
{
    public class DetectionProfiler : AbstractModule<DetectionProfiler>
    {
        /// <summary>
        /// Shared by every instance; it is set once by the static constructor and read by each name
        /// lookup in OnAdd.
        /// </summary>
        public static ILocFile _locFile;

        static DetectionProfiler()
        {
            DetectionProfiler._locFile = Loc.GetFile("Detection_Profiler");
        }

        public IProfile MakeDetections { get; private set; }

        public IProfile UpdatingFilters { get; private set; }

        public IProfile SettingAndSharingTracks { get; private set; }

        public IProfile DetectionVelocityEstimate { get; private set; }

        public IProfile ShellCalculationsSecondThread { get; private set; }

        public IProfile ShellCalculations { get; private set; }

        public IProfile CheckDetectability { get; private set; }

        #region Overrides of AbstractModule<DetectionProfiler>

        public override void OnAdd(IProfileCollection collection)
        {
            // Each Get call below takes a key into the file first and an English text second, here
            // "Detection".
            var grouping = new Grouping(collection,
                DetectionProfiler._locFile.Get("Header_Detection", "Detection", true));
            this.MakeDetections = new BasicProfileInDefault(collection, grouping,
                DetectionProfiler._locFile.Get("Section_MakeDetections", "Make detections", true));
            this.UpdatingFilters = new BasicProfileInDefault(collection, grouping,
                DetectionProfiler._locFile.Get("Section_UpdatingFilters", "Updating filters", true));
            this.SettingAndSharingTracks = new BasicProfileInDefault(collection, grouping,
                DetectionProfiler._locFile.Get("Section_SharingTracks", "Setting and sharing tracks", true));
            this.DetectionVelocityEstimate = new BasicProfileInDefault(collection, grouping,
                DetectionProfiler._locFile.Get("Section_DetectionVelocityEstimate", "Detection velocity estimate",
                    true));
            this.ShellCalculations = new BasicProfileInDefault(collection, grouping,
                DetectionProfiler._locFile.Get("Section_ShellCalculation", "Shell calculation", true));
            this.ShellCalculationsSecondThread = new BasicProfileInDefault(collection, grouping,
                DetectionProfiler._locFile.Get("Section_ShellCalculationThreaded", "Shell calculation threaded",
                    true));
            this.CheckDetectability = new BasicProfileInDefault(collection, grouping,
                DetectionProfiler._locFile.Get("Section_CheckDetectability", "Check detectability", true));
        }

        #endregion
    }
}
