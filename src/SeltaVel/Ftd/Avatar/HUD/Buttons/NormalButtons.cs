/*
 * Draws the HUD buttons shown outside build mode: build, repair, commodities, paths, detection
 * lines, damage, mission or diplomacy, and pause. Each button is drawn in immediate mode and flips
 * its related global or profile setting when clicked. OnGuiGeneral and LateUpdate forward to the
 * path and detection viewers only while their display flags are on, so callers must call them
 * every frame for those overlays to draw and update.
 */
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Avatar.HUD.HudDamageDisplay;
using SeltaVel.Ftd.Game.FactionInfoUi;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Modding.Types;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Elements;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;

namespace SeltaVel.Ftd.Avatar.HUD.Buttons
{
    public class NormalButtons : BaseButtons
    {
        public void CreateArea()
        {
            CreateAreaInternal();
        }

        public void BuildButton()
        {
            // Hidden unless the instance allows build mode and the tutorial has unlocked opening
            // build.
            if (InstanceSpecification.i.Header.CommonSettings.BuildModeRules != BuildModeRules.Enabled) return;
            if (!TutorialSettings.AvailabilityOf.This(Operation.OpenBuild)) return;

            if (FtdUiDefs.Build.DisplayButton() != InputType.None)
            {
                cBuild.GetSingleton().Toggle();
            }
        }

        /// <summary>
        /// Whether repairs are on is passed in by the caller. This button only reflects that state
        /// and toggles it.
        /// </summary>
        public void RepairButton(bool repairsOn)
        {
            if (FtdUiDefs.Repairs.SetSelected(repairsOn).DisplayButton() != InputType.None)
            {
                ClientInterface.GetInterface().Get_I_world_cRepair().Toggle();
            }
        }

        public void CommoditiesButton()
        {
            var instance = ProfileManager.Instance.GetModule<MGraphicOptions_Ftd>();
            // A click with either mouse button flips the special resource view in the graphics
            // profile module.
            if (FtdUiDefs.COMMODITIES.SetSelected(instance.ViewSpecialResourceView).DisplayButton() != InputType.None)
            {
                instance.ViewSpecialResourceView = !instance.ViewSpecialResourceView;
            }
        }

        public void PathButton()
        {
            if (FtdUiDefs.Paths.SetSelected(CommonUiThings.DisplayingPaths).DisplayButton() != InputType.None)
            {
                CommonUiThings.DisplayingPaths = !CommonUiThings.DisplayingPaths;
            }
        }

        /// <summary>
        /// Draws the detection-modality controls directly; no toggle is handled here.
        /// </summary>
        public void DetectionLinesButton()
        {
            CommonUiThings.DisplayModalities();
        }

        public void DamageDisplay()
        {
            HudDamageDisplayer.Instance.DrawDamageInfoLayout();
        }

        public void OnGuiGeneral()
        {
            if (CommonUiThings.DisplayingPaths)
            {
                CommonUiThings.PathViewer.GuiEntry();
            }

            if (CommonUiThings.DisplayingDetectionLines)
            {
                CommonUiThings.DetectionView.GuiEntry();
            }
        }

        public void LateUpdate()
        {
            if (CommonUiThings.DisplayingDetectionLines)
            {
                CommonUiThings.DetectionView.LateUpdate();
            }

            if (CommonUiThings.DisplayingPaths)
            {
                CommonUiThings.PathViewer.LateUpdate();
            }
        }

        /// <summary>
        /// Campaigns show the diplomacy button and single player missions the mission button; both
        /// open (or, when it is shown, close) the same faction info window.
        /// </summary>
        public void SpecialModeButton()
        {
            // The campaign check comes first, so a header that reports both a campaign and a
            // single-player mission shows only the diplomacy button.
            if (InstanceSpecification.i.Header.IsAnyCampaign)
            {
                if (FtdUiDefs.DiplomacyInfo.DisplayButton() == InputType.Left)
                {
                    new ForceFleetFactionInfoUi(new ForceFleetFaction()).ActivateGuiToggle();
                }
            }
            else if (InstanceSpecification.i.Header.IsSinglePlayerMission)
            {
                if (FtdUiDefs.MissionInfo.DisplayButton() == InputType.Left)
                {
                    new ForceFleetFactionInfoUi(new ForceFleetFaction()).ActivateGuiToggle();
                }
            }
        }

        /// <summary>
        /// Pretty basic it turns the game pause on when off and off when on.
        /// </summary>
        public void PauseButton()
        {
            // Drawn only while Core.Net reports disconnected. Overrides are cleared on each draw
            // before the button is lit from the current pause state.
            if (Core.Net.IsDisconnected)
            {
                FtdUiDefs.Pause.ClearOverrides();
                if (FtdUiDefs.Pause.SetSelected(GameSpeedManager.Instance.GamePaused).DisplayButton() ==
                    InputType.Left)
                {
                    GameSpeedManager.Instance.TogglePause();
                }
            }
        }
    } //End of Normal Buttons class
} //End of namespace
