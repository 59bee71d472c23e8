/*
 * Holds per-frame environment settings read from the player profile, together with the list of
 * points seagulls may aim at. Update rebuilds that list, starting with the camera and then adding
 * every valid player and construct aim point. It sets time, weather and wave overrides by game
 * mode: designer and custom battles copy the profile, tutorials force fixed values, and other
 * modes turn fixing off. Clip-plane distances depend on which menu is open. EnvInputs calls Update
 * once per step, so every property here holds the values from the latest call.
 */
using System.Collections.Generic;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Returns;
using SeltaVel.Effects;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Displayer.Types;
using UnityEngine;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.FromTheDepths.Planets.Map;

namespace SeltaVel.Environments
{
    public class Preferences : IPreferences
    {
        /// <summary>
        /// Its Transform is set once in the constructor; under unit testing it stays null, so this
        /// aim point is not Valid.
        /// </summary>
        GullAimPoint Camera { get; set; } = new GullAimPoint();
        
        /// <summary>
        /// Holds 12 until the first Update replaces it with the profile's seagull setting.
        /// </summary>
        public int SeagullCount  {get; private set;} = 12;

        public List<IPositionReturn> SeagullAimpoints { get; private set; } = new List<IPositionReturn>(10);



    public Preferences()
    {
        if (Constants.Get.IsUnitTesting)
        {
            return;
        }
        GetCamera();
    }

    private void GetCamera()
    {
        Camera.Transform = Constants.Get.CamData.Main.transform;
    }


        public void Update()
        {
            // The list is rebuilt on every call; the camera is always added first, without a
            // validity check.
            SeagullAimpoints.Clear();
            SeagullAimpoints.Add(Camera);
		    foreach (PlayerSetupBase playerSetupBase in Objects.Instance.Players.Objects)
		    {
			    if (playerSetupBase.GullAimPoint != null && playerSetupBase.GullAimPoint.Valid)
			    {
			        SeagullAimpoints.Add(playerSetupBase.GullAimPoint);
			    }
		    }
            var count = StaticConstructablesManager.constructables.Count;
            foreach (var mainConstruct in StaticConstructablesManager.constructables)
            {
                if (mainConstruct.GullAimPoint != null && mainConstruct.GullAimPoint.Valid)
                {
                    SeagullAimpoints.Add(mainConstruct.GullAimPoint);
                }
            }
            DisableWaterRemovalEffect = ProfileManager.Instance.GetModule<MGraphicOptions_Ftd>().DisableWaterRemovalEffect;
            var env = ProfileManager.Instance.GetModule<MEnvironmentOptions>();
            SeagullCount = env.Seagulls;

            // Designer and custom battle games take the fixed time, weather and wave settings
            // straight from the player's environment options.
            if (InstanceSpecification.i.Header.IsDesignerOrCustomBattle)
            {
                TimeFixed = env.IsTimeFixed;
                WeatherFixed = env.IsWeatherFixed;
                TheFixedTime = env.FixedTime;
                TheFixedWeather = env.FixedWeather;
                WaveFactor = env.WaveFactor;
            }
            else if (GAME_STATE.GetGameType() == enumGameType.tutorial)
            { //Trying to make this TS sensible to override any player settings.
                // Tutorials ignore the player's options and fix the time at 9, the weather at 0
                // and the waves at the tutorial's water height.
                TimeFixed = true;
                WeatherFixed = true;
                TheFixedTime = 9;
                TheFixedWeather = 0;
                WaveFactor = TutorialSettings.Preferences.WaterHeight;
            }
            else
            {
                // TheFixedTime and TheFixedWeather are not reset here, so they keep whatever an
                // earlier call set.
                TimeFixed = false;
                WeatherFixed = false;
                WaveFactor = 1;
            }

            var adv = ProfileManager.Instance.GetModule<MAdvGraphics>();
            SunFactor = adv.SunIntensityFactor;
            LightFactor = adv.LightIntensityFactor;
            ClarityFactor = adv.ClarityFactor; //This is a property range.

            // The world map takes precedence over the fleet menu; with neither open, the near
            // plane is only 0.2 for the external camera.
            if (WorldMap.Instance.MenuActive)
            {
                RequiredAboveWaterFarClipPlane = 450;
                RequiredAboveWaterNearClipPlane = 1;
            }
            else if (FleetControlGUI.Instance.MenuActive) //If we're in fleet menu
            {
                RequiredAboveWaterFarClipPlane = 15000;
                RequiredAboveWaterNearClipPlane = 5;
            }
            else //external camera
            {
                RequiredAboveWaterFarClipPlane = 15000;
                RequiredAboveWaterNearClipPlane = 0.2f;
            }
        }

        public bool DisableWaterRemovalEffect { get; private set; }
        public float WaveFactor { get; private set; }

        public bool TimeFixed { get; private set; }
        public float TheFixedTime { get; private set; }

        public bool WeatherFixed { get; private set; }
        public float TheFixedWeather { get; private set; }

        public float RequiredAboveWaterFarClipPlane { get; private set; }
        public float RequiredAboveWaterNearClipPlane { get; private set; }

        public float ClarityFactor { get; set; }
        public float SunFactor { get; private set; }
        public float LightFactor { get; private set; }
        
        
        
        
    }
}
