/*
 * Prepares shipped data by configuring the global constants, game version, build number and
 * localisation. It then loads three bundled planet files, rewrites each one's faction data with
 * design checksums and saves a hash of each loaded planet. Deploy drives these steps in order.
 * HashPlanet loads one planet, makes it the global planet, calls ResaveWithHashes and then hashes
 * it, throwing if hashing fails.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Persistence;
using SeltaVel.Core;
using SeltaVel.Core.AnalyticLogging;
using SeltaVel.Core.ChangeControl;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Localisation;
using Newtonsoft.Json;

namespace SeltaVel.Ftd
{
    public class Deployment
    {
        /// <summary>
        /// Constants must be initialised before the build lookup and Loc.Configure, because both
        /// read paths from Core.Constants.Get.PermanentPaths. When makeNewLog is true, a new build
        /// entry for the current major, minor and subordinate version goes into the BuildLog.json
        /// under streamingAssetsPath, after all three planets are hashed.
        /// </summary>
        public static void Deploy(string streamingAssetsPath, bool makeNewLog = true)
        {
            Core.Constants.Get.IsUnitTesting = true;
            var gameFolderLocation = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            Core.Constants.Get.Initialise("From The Depths", gameFolderLocation, streamingAssetsPath);
            Core.Constants.Get.Game.SetVersion(FtdVersion.Major, FtdVersion.Minor, FtdVersion.Subordinate, 2, 2, 0);
            var build = new BuildVersion<V>(Core.Constants.Get.PermanentPaths.StreamingDir().Append("BuildLog.json").ToString())
                .GetBuildForVersion(Core.Constants.Get.Game.GetAsVObjectWithoutBuildNumber());
            Core.Constants.Get.Game.SetBuild(build);
            Loc.Configure(new DirectoryInfo(Core.Constants.Get.PermanentPaths.StreamingLocalisations().ToString()));
            Deployment.HashPlanet(Path.Combine(streamingAssetsPath, "Worlds", "Neter.planet"));
            Deployment.HashPlanet(Path.Combine(streamingAssetsPath, "Worlds", "Glao.planet"));
            Deployment.HashPlanet(Path.Combine(streamingAssetsPath, "Worlds", "Ashes of the Empire.planet"));
            if (makeNewLog)
            {
                var path = Path.Combine(streamingAssetsPath, "BuildLog.json");
                new BuildVersion<V>(path).NewBuildMade(new V(FtdVersion.Major, FtdVersion.Minor, FtdVersion.Subordinate));
            }
        }

        /// <summary>
        /// Planet.i is set before resaving and hashing, so code that reads the global planet during
        /// those steps sees this planet. A failed hash stops Deploy with an exception naming the
        /// path, and later planets are left unprocessed.
        /// </summary>
        private static void HashPlanet(string path)
        {
            var planetFile = new PlanetFile(new FilesystemFileSource(path, false));
            var planet = planetFile.LoadPlanetWithHeader();
            planet.Load(Assets.Scripts.Persistence.ThingsToLoad.AllExceptPersistence);
            Planet.i = planet;
            Deployment.ResaveWithHashes(planet);
            var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(path);
            var p = new GenericPlanetVerificationForRamHashing(new DirectoryInfo(Path.GetDirectoryName(path)), fileNameWithoutExtension);
            if (!p.SaveHashBasedOnRamContents(out _))
            {
                throw new Exception(string.Format("Failed to hash {0}", path));
            }
        }

        /// <summary>
        /// Calls GetChecksum(true) on every design of every faction before saving, so the saved
        /// faction data is written after those calls. The faction data is still saved when there
        /// are no designs.
        /// </summary>
        private static void ResaveWithHashes(Planet planet)
        {
            planet.Factions.Factions
                .SelectMany(t => t.Designs.Designs)
                .ToList()
                .ForEach(delegate(WorldSpecificationFactionDesign t)
                {
                    t.GetChecksum(true);
                });
            var s = planet.File._factionSource;
            s.SaveData(planet.Factions, Formatting.Indented, PreserveReferencesHandling.None);
        }
    }
}
