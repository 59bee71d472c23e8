/*
 * Puts the game into custom battle mode in three overridden steps: before the change it resets the
 * game timer, sets the instance game type and deletes the game state file. On awake it sets up a
 * default planet instance and overwrites its header and common settings for a custom battle, then
 * readies terrain, camera and battle state. The start step does nothing. The battle state lives in
 * the static CustomBattleModeProgression, which receives both the camera and fresh settings before
 * the setup UI opens.
 */
using SeltaVel.Common.Modes;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.Modes.CustomBattleMode;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ui.CustomBattleMode;
using SeltaVel.Ui.Displayer;
using SeltaVel.Pathfinding.Grids;
using SeltaVel.Ftd.Terrain;

namespace SeltaVel.Ftd.Modes.Changing
{
    public class CustomBattleModeChangeSequence : ModeChangeSequence
    {
        public string Name { get; set; }

        public override void PriorToChange()
        {
            GameTimer.Instance.Reset();
            GAME_STATE.SetGameType(enumGameType.instance);
            GAME_STATE.DeleteGameStateFile();
        }

        public override void AwakeFromChange()
        {
            PathfindingGridManager.Instance.Reset();
            SeltaVel.Ftd.Planets.Planet.i.SetupADefaultInstance();
            InstanceSpecification.i.Header.Type = InstanceType.CustomBattle;
            InstanceSpecification.i.Header.Name.ScrapableEnglish = "Custom battle mode";
            InstanceSpecification.i.Header.Summary.ScrapableEnglish = "Custom battle mode";
            InstanceSpecification.i.Header.CommonSettings.FogOfWarType = FogOfWarType.None;
            InstanceSpecification.i.Header.CommonSettings.BlueprintSpawningOptions = BlueprintSpawningOptions.NoNewVehicles;
            InstanceSpecification.i.Header.CommonSettings.DesignerOptions = DesignerOptions.Off;
            InstanceSpecification.i.Header.CommonSettings.ConstructableCleanUpSettings = new ConstructableCleanUpSettings();
            // OutOfControl is set only after the new settings object is assigned; set earlier, it
            // would land on the object that the assignment above replaces.
            InstanceSpecification.i.Header.CommonSettings.ConstructableCleanUpSettings.OutOfControl = false;
            InstanceSpecification.i.Header.CommonSettings.ConstructableCleanUp = ConstructableCleanUp.All;
            InstanceSpecification.i.Header.CommonSettings.AccessToMap = AccessToMap.Enabled;
            InstanceSpecification.i.Header.CommonSettings.AccessToThirdPersonView = AccessToThirdPersonView.Enabled;
            InstanceSpecification.i.Header.CommonSettings.WarpAbility = WarpAbility.On;
            InstanceSpecification.i.Header.CommonSettings.HeartStoneRequirement = HeartStoneRequirement.None;
            InstanceSpecification.i.Header.CommonSettings.BuildBarRules = BuildBarRules.Off;
            InstanceSpecification.i.Header.CommonSettings.BuildModeRules = BuildModeRules.Disabled;

            TerrainJobHandler.Instance.Reset();
            SetCamera();
            // Fresh settings built with true are stored before the player is spawned and the state
            // is initialised and reset, and the setup UI is handed this same Settings value.
            CustomBattleModeProgression.State.Settings = new CustomBattleSettings(true);
            CustomBattleModeProgression.State.SpawnPlayer();
            CustomBattleModeProgression.State.Init();
            CustomBattleModeProgression.State.Reset();
            new CustomBattleSetupUi(CustomBattleModeProgression.State.Settings).ActivateGui(GuiActivateType.Linear);
        }

        public override void StartFromChange()
        {
        }

        /// <summary>
        /// Turns off camera smoothing and action following, stops any orbit, and stores the
        /// singleton camera on CustomBattleModeProgression.
        /// </summary>
        void SetCamera()
        {
            var camera = DemoCamera.Singleton;
            camera.SmoothCamera = false;
            camera.followAction = false;
            camera.StopOrbit();
            CustomBattleModeProgression.Camera = camera;
        }
    }
}
