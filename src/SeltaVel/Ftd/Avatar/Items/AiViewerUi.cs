/*
 * Draws AI debug lines on each late update and draws an AI info panel beside each on-screen AI
 * mainframe on each GUI pass. Cyan lines join the waypoints of repair bugs on the player's team.
 * Arrows run from missiles to their targets and guidance aim points. AiPaths draws nothing itself;
 * it only sets ViewPathsCounter on the masters of construct AI nodes. The panel is one
 * UiComposite, built in the constructor, whose text delegate reads an AiMasterPack's selected
 * behaviour, adjustments and selected manoeuvre. OnGuiNoResize draws that panel once per visible
 * mainframe. Constructs of other teams are included only in debug builds.
 */
using System.Text;
using UnityEngine;
using SeltaVel.Core;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Help;
using SeltaVel.Ai;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.Ui.HudSystem;
using SeltaVel.Ai.Modules.Behaviour;
using SeltaVel.Ai.Modules.Manoeuvre;
using SeltaVel.Ftd.Missiles;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Runtime.FileManagers;
using SeltaVel.Ui.Tips;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Displayer;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ftd.Missiles.Blueprints;

namespace SeltaVel.Ftd.Avatar.Items
{
    public class AiViewerUi : ViewOverlayGui
    {
        public static ILocFile _locFile;
        private SO_AiViewer _s;
        /// <summary>
        /// Stays null under unit testing, because the constructor only builds it outside tests.
        /// </summary>
        private UiComposite<AiMasterPack> _ui;

        static AiViewerUi()
        {
            _locFile = Loc.GetFile("Avatar_Items_AIViewerUI");
        }

        protected override void FirstUsed()
        {
            _s = LazyLoader.AiViewer.Get();
        }

        protected override void LateUpdateFunction()
        {
            IVectorLineWrapper vl = VectorLines.i.Current;

            // Draw lines to any repair bugs.
            RepairBugs(vl);

            // Draw paths near to the player.
            AiPaths(vl);

            // Draw lines from any missiles to their targets.
            Missiles(vl);
        }

        private void Missiles(IVectorLineWrapper VL)
        {
            int counter = 0;
            // The post-increment test lets counters 0 through 20 pass, so at most 21 missiles get
            // arrows on each update.
            foreach (Missile missile in Objects.Instance.Missiles.Objects)
            {
                if (counter++ > 20)
                    break;

                var target = missile.TargetManager.Target;

                // A missing or invalid target, or a target with priority Zero or DefaultManeuver,
                // draws nothing.
                if (target != null && target.IsValid()
                    && target.Priority != MissileTargetPriority.Zero
                    && target.Priority != MissileTargetPriority.DefaultManeuver
                    )
                {
                    // Draw the target.
                    Vector3 targetPosition = target.GetPosition();
                    // Red is the default colour, black marks OneTurn and cyan marks LaserPoint.
                    Color color = Color.red;

                    if(target.Priority == MissileTargetPriority.OneTurn)
                        color = Color.black;
                    else if(target.Priority == MissileTargetPriority.LaserPoint)
                        color = Color.cyan;

                    // A position exactly at the world origin is skipped, so a target at (0,0,0)
                    // gets no arrow.
                    if (targetPosition != Vector3.zero)
                        VL.Arrow(missile.Position, targetPosition, color, 1f, true, 2f);

                    // Magenta
                    Vector3 aimPoint = missile.TargetManager.GuidanceAimPoint;
                    // The magenta aim-point arrow follows the same origin rule as the target
                    // arrow.
                    if (aimPoint != Vector3.zero)
                        VL.Arrow(missile.Position, aimPoint, Color.magenta, 1f, true, 2f);
                }
            }
        }

        private void RepairBugs(IVectorLineWrapper VL)
        {
            foreach (RepairBug bug in Objects.Instance.RepairBugs.Objects)
            {
                // Draw cyan line to each repair bug target chunk.
                if (bug != null && bug._construct.GetTeam() == GAME_STATE.MyTeam)
                {
                    // Bugs with no next node draw nothing.
                    if (bug.NodeManager.HasNext)
                    {
                        // Because "from" starts at zero, the first node only sets a start point
                        // and each later node draws a segment from the one before. A node that
                        // maps exactly to the origin also starts no segment.
                        Vector3 from = Vector3.zero;
                        AllConstruct all = bug._construct as AllConstruct;
                        foreach (ConstructableNodeExternal node in bug.NodeManager.NodeList)
                        {
                            Vector3 here = node.ToGameWorld(all);
                            if (from != Vector3.zero)
                            {
                                VL.Line(from, here, Color.cyan, 2f, true);
                            }
                            from = here;
                        }
                    }
                }
            }
        }

        private void AiPaths(IVectorLineWrapper VL)
        {
            foreach (var construct in StaticConstructablesManager.constructables)
            {
                // Paths of other teams' constructs are included only in debug builds.
                if (construct.GetTeam() == GAME_STATE.MyTeam || Aux.IsDebugBuild())
                {
                    foreach (var node in construct.NodeSetsRestricted.AiNodes.Nodes)
                    {
                        // This is rewritten on every late update, so the counter is held at 5 for
                        // as long as the overlay runs.
                        node.Master.ViewPathsCounter = 5f;
                    }
                }
            }
        }
        #region GUI

        public AiViewerUi()
        {
            if (!Get.IsUnitTesting)
            {
                // The panel text is rebuilt from the pack on each draw: behaviour messages, then
                // adjustment messages, then manoeuvre steering data. Empty parts add no lines.
                this._ui = new UiComposite<AiMasterPack>("zzaiInfo", new ToolTip(AiViewerUi._locFile.Get("UI_AiInfo_Tip", "Real time information about your AI routine", true), 200f), new UiText<AiMasterPack>(M.m<AiMasterPack>(delegate(AiMasterPack I)
                {
                    StringBuilder stringBuilder = new StringBuilder();
                    IBehaviour behaviour;
                    if (I.GetSelectedBehaviour(out behaviour))
                    {
                        string text = behaviour.Messenger.ToString();
                        if (!string.IsNullOrEmpty(text))
                        {
                            stringBuilder.AppendLine(text);
                        }
                    }
                    string messengerText = I.Adjustments.Messenger.ToString();
                    if (!string.IsNullOrEmpty(messengerText))
                    {
                        stringBuilder.AppendLine(messengerText);
                    }
                    IManoeuvre manoeuvre;
                    if (I.GetSelectedManoeuvre(out manoeuvre))
                    {
                        // The three angle lines need a last steer point; without one, the
                        // manoeuvre's messages are skipped as well.
                        if (manoeuvre.LastSteerPoint != null)
                        {
                            stringBuilder.AppendLine(AiViewerUi._locFile.Format("String_AzEl", "{0}°az and {1}°el from the target", new object[]
							{
								Rounding.R0(manoeuvre.LastSteerPoint.Azimuth),
								Rounding.R0(manoeuvre.LastSteerPoint.Elevation)
							}));
                            stringBuilder.AppendLine(AiViewerUi._locFile.Format("String_ElChange", "{0}°el change desired", new object[]
							{
								Rounding.R0(manoeuvre.LastSteerPoint.ElevationForAltitudeComponentOnly)
							}));
                            stringBuilder.AppendLine(AiViewerUi._locFile.Format("String_RollPitch", "{0}° platform roll and {1}° platform pitch", new object[]
							{
								Rounding.R0(manoeuvre.LastSteerPoint.PlatformRollAngle),
								Rounding.R0(manoeuvre.LastSteerPoint.PlatformPitchAngle)
							}));
                            string aiMessage = manoeuvre.Messenger.ToString();
                            if (!string.IsNullOrEmpty(aiMessage))
                            {
                                // Uses Append rather than AppendLine, so the panel text ends
                                // without a trailing newline.
                                stringBuilder.Append(aiMessage);
                            }
                        }
                    }
                    return stringBuilder.ToString();
                }))
                {
                    // Makes the text element at least Height.Three tall.
                    EnsureHeight = Height.Three
                });
            }
        }

        protected override void OnGuiNoResize()
        {
            foreach (MainConstruct mainConstruct in StaticConstructablesManager.constructables)
            {
                if (mainConstruct.GetTeam() == GAME_STATE.MyTeam || Aux.IsDebugBuild())
                {
                    foreach (AIMainframe aimainframe in mainConstruct.BlockTypeStorage.MainframeStore.Blocks)
                    {
                        // The out flag is false for mainframes off screen, and those mainframes
                        // are skipped.
                        Vector2 screenPosition = Get.CamData.CameraTransformer.GameToScreen(aimainframe.GameWorldPosition, out bool isOnScreen, true);
                        if (isOnScreen)
                        {
                            AiNode aiNode = aimainframe.Node;
                            // The area opens at the mainframe's screen point and is a fifth of the
                            // screen wide; a 1920-pixel screen gives 384 pixels.
                            GUILayout.BeginArea(new Rect(screenPosition.x, screenPosition.y, (float)Screen.width * 0.2f, 1000f));
                            // Each mainframe shows the pack of its own node's master.
                            _ui.Draw(aiNode.Master.Pack);
                            GUILayout.EndArea();
                        }
                    }
                }
            }
        }

        #endregion
    }
}
