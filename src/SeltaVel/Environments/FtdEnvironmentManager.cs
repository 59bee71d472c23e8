/*
 * Connects the generic environment manager to the game: a lazily created singleton owns one
 * EnvInputs, refreshes it each step and passes it with the world phases and the camera's map area
 * to the base Update. It also rebuilds frame data from the main planet frame, picks a weather from
 * a badness value, and keeps weather in step over the network. The server sends the new weather's
 * name by RPC, and clients look that name up locally. TearDown clears the singleton so the next
 * access to Instance builds a new manager with fresh inputs.
 */
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using static SeltaVel.Core.UniverseRepresentation.UniMath;
using SeltaVel.Environments.Oceans.Transparency;
using SeltaVel.Environments.Specifications;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.World.Weather;
using UnityEngine;

namespace SeltaVel.Environments
{
    public class FtdEnvironmentManager : EnvironmentManager
    {
        private static FtdEnvironmentManager _instance;

        /// <summary>
        /// Created on first access; after TearDown the next access builds a new manager.
        /// </summary>
        public static IEnvironmentManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FtdEnvironmentManager();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Registers TearDown with the test teardown system so reruns start from a new instance.
        /// </summary>
        private FtdEnvironmentManager()
        {
            _inputs = new EnvInputs();
            TestTearDown.RegisterForSingletonTeardown(TeardownPhase.EstablishedInCaseOfRerun, TearDown);
        }

        private EnvInputs _inputs;

        protected override void TearDown()
        {
            base.TearDown();
            // Dropping the static reference is what lets Instance build a fresh manager later.
            _instance = null;
        }

        public override bool EnableAndManageShift => false;

        public override IEnvInputs Inputs => _inputs;

    /// <summary>
    /// Does nothing under unit testing, where EnvInputs was built without camera data.
    /// </summary>
    protected override void GatherDataAndUpdateUs(ITimeStep dt)
        {
            if (Constants.Get.IsUnitTesting)
            {
                return;
            }
            var phases = Planet.i.World.Phases;
            // Stays null when there is no camera manager or its map board section has no area.
            IEnvironmentArea area = null;
            if (CameraManager.GetSingleton() != null)
            {
                var section = CameraManager.GetSingleton().MapBoardSection;
                if (section != null && section.Area != null)
                {
                    area = section.Area;
                }
            }
            // Inputs are refreshed before the base Update so that it works from this frame's
            // camera and preference values.
            _inputs.Update();
            Update(dt, phases, area, _inputs);
        }

    protected override void GatherDataAndChangeFrame()
    {
        UniversalFrame mainFrame = PlanetList.MainFrame;
        // The main frame's altitude is negated and passed on as the frame height.
        float height = -mainFrame.Coords.GetAltitude();
        IPlanetConstants planetConstants = mainFrame.PlanetInfo.Planet;

        // Takes the point one planet radius below the planet centre along y, then expresses it in
        // main-frame coordinates.
        Vector3d position = planetConstants.PlanetCentre;
        position.y -= planetConstants.PlanetRadius;
        var distance = mainFrame.UniversalPositionToFramePosition(position);

        FrameMoved(height, distance, Constants.Get.CamData.Position, planetConstants.GetRadiusData());
    }

    /// <summary>
    /// Returns the weather whose BadnessMetric is nearest the requested badness, counting weathers
    /// rated above it as ten times as far away; returns null when the list is empty.
    /// </summary>
    protected override IEnvironmentWeather SelectWeatherBasedOnBadnessMetric(float badness)
    {

        var weathers = Planet.i.World.Weather.Weathers;
        IEnvironmentWeather closest = null;
        var leastDif = float.PositiveInfinity;
        foreach (var weather in weathers)
        {
            // Example: for badness 0.5, a weather at 0.4 scores 0.1, while one at 0.55 scores 0.05
            // × 10 = 0.5, so the 0.4 weather wins.
            var dif = badness - weather.BadnessMetric;
            if (dif < 0)
            {
                // We don't want negative numbers to skew the following calculation
                dif *= 10;
            }
            dif = Mathf.Abs(dif);
            if (dif < leastDif)
            {
                leastDif = dif;
                closest = weather;
            }
        }
        return closest;
    }

    protected override void OnWeatherChange()
    {
        // Only the server broadcasts; the weather is identified by its Name, which clients match
        // in Client_ChangeWeather.
        if (Net.IsServer)
        {
            var identifier = CurrentWeather.Name;
            InstantComs.GetSingleton().SendRpc(new RpcRequest(n => Ftd.Multiplayer.NetworkCommunication.ServerOutgoingRpcs.SetWeather(n, identifier)));
        }
    }

    public override void Client_ChangeWeather(string id)
    {
        // A name with no matching weather is ignored and the current weather is kept.
        var    selected = Planet.i.World.Weather.Weathers.FirstOrDefault(t => t.Name == id);
        if (selected != null)
        {
            ApplyNewWeather(selected,40);
        }
    }
}
}
