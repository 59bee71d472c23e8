/*
 * Makes a planet the active one. LoadThisPlanetIfNeccessary reuses Planet.i when the file is
 * already in use, otherwise loads a new planet from the file, and then loads the requested parts.
 * UseThisPlanetWithoutMap sets a planet as the singleton with a default instance, resets the
 * planet list and main frame to the origin, optionally downloads workshop content, and raises the
 * universe change event. GenerateMap then builds the map, and UseThisPlanet runs the two steps in
 * that order, skipping map generation when the first step returns false.
 */
using System;
using Assets.Scripts.Persistence;
using SeltaVel.Core;
using SeltaVel.Core.Faults;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using SeltaVel.Ftd.Planets.LoadingAndSaving.MapGenerationLogic;
using SeltaVel.Ftd.Terrain;
using SeltaVel.Game;
using SeltaVel.Profiling;
using UnityEngine;

namespace SeltaVel.Ftd.Planets.LoadingAndSaving
{
    public static class PlanetLoader
    {
        private static bool IsEditor()
        {
            return Application.isEditor;
        }

        public static Planet LoadThisPlanetIfNeccessary(PlanetFile file, ThingsToLoad toLoad)
        {
            // When the header is in use the current Planet.i is returned instead of a second copy.
            // Load is called with the requested parts in both cases.
            Planet planet = null;
            if (file.Header.IsInUse)
            {
                planet = Planet.i;
            }
            else
            {
                planet = file.LoadPlanetWithHeader();
            }
            
            planet.Load(toLoad);
            
            return planet;
        }
        
        /// <summary>
        /// Records whether the last planet accepted by UseThisPlanetWithoutMap was built in. It is
        /// set only after the null and in-use checks pass.
        /// </summary>
        public static bool PlanetIsBuiltIn = true;
        
        public static bool UseThisPlanetWithoutMap(Planet newPlanet, bool isBuiltInPlanet = true)
        {
            // A null planet, or one already in use, returns false before any state is changed.
            if (newPlanet == null)
            {
                return false;
            }
            
            if (newPlanet.File.Header.IsInUse)
            {
                return false;
            }
            
            PlanetIsBuiltIn = isBuiltInPlanet;

            // Planets from real sources that are not fully loaded are completed here first. Fake
            // file sources skip this and get FirstCreationInitiate instead.
            if (newPlanet.LoadedAlready != ThingsToLoad.All && !newPlanet.File.FileSource.Fake)
            {
                BootProfiler.Next("Ensure loaded");
                AdvLogger.LogWarning($"Planet was not fully loaded: {newPlanet.LoadedAlready}. Loading it fully now.");
                newPlanet.Load(ThingsToLoad.All);
            }

            if (newPlanet.File.FileSource.Fake)
            {
                newPlanet.FirstCreationInitiate();
            }
            
            newPlanet.SetAsSingleton();
            
            newPlanet.SetupADefaultInstance();

            // The planet list ends up holding only this planet's physics. The main frame is then
            // created, or moved back to the origin with no rotation.
            PlanetList.WipePlanets();
            PlanetList.AddPlanet(newPlanet.World.Physics);
            
            if (PlanetList.MainFrame == null)
            {
                PlanetList.MainFrame = new UniversalFrame(new UniversalTransform(Vector3d.Zero, Quaternion.identity));
            }
            else
            {
                PlanetList.MainFrame.MoveFrame(new UniversalTransform(Vector3d.Zero, Quaternion.identity));
            }

            BootProfiler.Next("Download from workshop");
            // Downloads happen only for non-built-in planets. Any exception is reported through
            // EmailDeveloper.SendEmail and does not stop the switch.
            if (!isBuiltInPlanet)
            {
                try
                {
                    newPlanet.DownloadFromWorkshop();
                }
                catch (Exception ex)
                {
                    EmailDeveloper.SendEmail("Download From Workshop", ex);
                }
            }
            
            BootProfiler.Next("Universe change");
            new GameEvents().__UniverseChange();
            
            // The altitude cache is reset so that heights cached for the previous planet are not
            // reused.
            StaticTerrainAltitude.ResetCache();
            
            BootProfiler.StopLast();

            return true;
        }

        public static void GenerateMap(Planet newPlanet, bool calledFromGameStarter = false)
        {
            // Unit tests skip map generation entirely. Otherwise the planet and version
            // identifiers are passed to FtdMapGenLogic, and the terrain job handler is reset
            // afterwards.
            if (Constants.Get.IsUnitTesting)
            {
                return;
            }
            
            BootProfiler.Next("generate map (and pass over terrain data)");
            new FtdMapGenLogic().Run(calledFromGameStarter, newPlanet.File.Header.PlanetIdentifier, newPlanet.File.Header.VersionIdentifier);
                    
            BootProfiler.Next("Reset");
            TerrainJobHandler.Instance.Reset();
            
            BootProfiler.StopLast();
        }

        public static void UseThisPlanet(Planet newPlanet, bool isBuiltInPlanet)
        {
            if (UseThisPlanetWithoutMap(newPlanet,isBuiltInPlanet))
            {
                GenerateMap(newPlanet);
            }
        }
    }
}
