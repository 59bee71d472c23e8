/*
 * Draws immediate-mode GUI panels that list forces grouped by fleet, with warp, play, pull and
 * merge icon buttons, and changes the shared selection in FFSelection.data when names are clicked.
 * Map views draw a single fleet's forces or the list of selected fleets. Each public drawing
 * method first calls CalcButtonSize, which stores a text-row height in h; Button then uses h as
 * both the width and height of every icon button. The three scroll views share one _scroll, so
 * they share a scroll position. Tooltips work by giving each control's GUIContent an id string and
 * comparing GUI.tooltip with that id after the control is drawn.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.Help;
using SeltaVel.Core.StringGarbage;
using SeltaVel.Core.Unity;
using SeltaVel.Core.UiSounds;
using SeltaVel.Ftd;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Elements;
using SeltaVel.Ui.HudSystem;
using SeltaVel.Ui.Tips;
using UnityEngine;
using ToolTip = SeltaVel.Ui.Tips.ToolTip;

public class ForceDisplayPanel
{
    /// <summary>
    /// Each Get or Format call below pairs a key in this file with a fallback English text.
    /// </summary>
    public static ILocFile _locFile = Loc.GetFile("Game_FleetForceControlInterfaces_ForceDisplayPanel");
    /// <summary>
    /// Holds the icon button size in pixels. It starts at 30 and is overwritten by CalcButtonSize
    /// on every draw.
    /// </summary>
    public float h = 30f;
    /// <summary>
    /// Builds tooltip id strings from a prefix and a number, so the tooltip of each row or button
    /// can be told apart through GUI.tooltip.
    /// </summary>
    private readonly StringComposerMultiple<int> _tipComposer = new StringComposerMultiple<int>();
    private SizeRequiredFinder _buttonSizer;
    private GUIContent _panelContent = new GUIContent("", "panel");
    private readonly SO_ForceList _s;
    private Vector2 _scroll;
    private readonly GUILayoutOption[] _lineButtonOptions;

    public ForceDisplayPanel()
    {
        // While unit testing, _s, _lineButtonOptions and _buttonSizer stay null, so the drawing
        // methods can only run outside tests.
        if (!Constants.Get.IsUnitTesting)
        {
            _s = LazyLoader.ForceList.Get();
            _lineButtonOptions = new GUILayoutOption[0];
            _buttonSizer = new SizeRequiredFinder(_s.STYLE_FleetName,
                new GUIContent(_locFile.Get("String_ForceName", " <b><i>[]</i>Force name</b>")));
        }
    }

    private void CalcButtonSize()
    {
        // Measures the sample label in the fleet-name style, discards its width and keeps its
        // height. This makes icon buttons as tall as a text row.
        _buttonSizer.FindSizes(out _, out h);
    }

    /// <summary>
    /// Draws the full force list inside dimensions and returns the rect of the vertical panel.
    /// GetLastRect is read right after EndVertical, so it refers to that group and not to a control
    /// inside it.
    /// </summary>
    public Rect DisplayForces(Rect dimensions)
    {
        CalcButtonSize();
        GUILayout.BeginArea(dimensions, GUIContent.none);
        GUILayout.BeginVertical(_panelContent, _s.STYLE_Panel);
        _scroll = GUILayout.BeginScrollView(_scroll);
        // Passed by ref into ForceHeader, so only the first force that qualifies gets the
        // volume-needed suffix in each draw.
        var firstDone = false;
        // Counts drawn forces only, skipping null or deleted entries. It keys each row's tooltip
        // id by its position on screen.
        var index = 0;
        if (FFSelection.data.AllForces != null)
        {
            // Tracks the fleet of the previous drawn force. A header is drawn whenever that fleet
            // changes, so a fleet's forces share one header only when they are adjacent in
            // AllForces.
            Fleet fleet = null;
            for (var k = 0; k < FFSelection.data.AllForces.Count; k++)
            {
                var force = FFSelection.data.AllForces[k];
                if (force != null && !force.Deleted)
                {
                    // When the fleet is deleted, no header is drawn and fleet keeps its old value,
                    // but the force row is still drawn below.
                    if (fleet != force.Fleet && !force.Fleet.Deleted)
                    {
                        // Adds space only between fleets, not above the first one.
                        if (fleet != null)
                        {
                            GUILayout.Space(_s.SpaceBetweenFleets);
                        }

                        fleet = force.Fleet;
                        // During a battle the fleet headers are skipped, but the spacing between
                        // fleets is still added.
                        if (!BattleOrchestrator.Active)
                        {
                            FleetHeader(force.Fleet);
                        }
                    }

                    ForceHeader(force, FFSelection.data.SelectedForces.Contains(force), index++, ref firstDone);
                }
            }
        }

        // During a battle, a footer shows four rounded volumes: the player's remaining deck, the
        // whole remaining deck, the player's allowance and the configured total allowance.
        if (BattleOrchestrator.Active)
        {
            var playerTeam = BattleOrchestrator.Instance.BattleForceManager.PlayerTeam;
            var str = 
                _locFile.Format("String_TotalAllowanceIsSet",
                    "{0}m³ of the remaining {1}m³ are yours: granting you {2}m³ to use (the total allowance is set to be {3}m³)",
                    new object[]
                    {
                        Rounding.R0(playerTeam.TotalForcePointsRemainingInDeck()),
                        Rounding.R0(BattleOrchestrator.Instance.BattleForceManager.TotalForcePointsRemainingInDeck()),
                        Rounding.R0(playerTeam.Allowance),
                        Rounding.R0(InstanceSpecification.i.Header.CommonSettings.AllowableBattlePoints)
                    });
            GUILayout.Label(new GUIContent(str, "footer"), _s.STYLE_Footer);
            if (GUI.tooltip == "footer")
            {
                TipDisplayer.Instance.SetTip(
                    new ToolTip(_locFile.Format("Tip_MaximumTotalVolume", "The maximum total volume allocation is {0} m³",
                        new object[] { InstanceSpecification.i.Header.CommonSettings.AllowableBattlePoints }), 200f));
            }
        }

        GUILayout.EndScrollView();
        GUILayout.EndVertical();
        // Read before FlexibleSpace and EndArea, so the rect covers the panel and not the padding
        // after it.
        var lastRect = GUILayoutUtility.GetLastRect();
        GUILayout.FlexibleSpace();
        GUILayout.EndArea();
        return lastRect;
    }

    /// <summary>
    /// Draws one fleet row. Clicking the name focuses the camera on the fleet and selects its
    /// flagship; with shift held, the flagship is added to the selection instead. The fleet id
    /// string serves as the name button's tooltip id.
    /// </summary>
    private void FleetHeader(Fleet F)
    {
        GUILayout.BeginHorizontal();
        if (GUILayout.Button(new GUIContent(F.GetNameWithStatus(), F.Id.ToString()), _s.STYLE_FleetName,
            _lineButtonOptions))
        {
            GUISoundManager.GetSingleton().PlayBeep();
            FleetManager.Instance.FocusOnFleet(F);
            FFSelection.data.AddToSelectedForces(F.GetFlagship(),
                OptionsListener.ShiftHeld ? AdditionType.Concat : AdditionType.Focus);
        }

        if (GUI.tooltip == F.Id.ToString())
        {
            TipDisplayer.Instance.SetTip(F.GetToolTip().Add(Position.AtMouse,
                _locFile.Get("Tip_CameraOnThisFleet",
                    "<color=cyan>Click to focus the camera on this fleet and select its flagship. Hold shift to add flagship to selection.</color>")));
        }

        // Fleet-wide play and pull buttons appear only for fleets with more than one force. If
        // neither action is possible, a cannot-play icon plays a failure sound. A fully in-play
        // fleet gets pull, a fully out-of-play fleet gets play, and a mixed fleet gets both.
        if (F.ForceCount > 1)
        {
            if (!F.CanAnyFleetBePlayed() && !F.CanAnyFleetBePulled())
            {
                if (Button(FtdUiDefs.CANNOT_PLAY,
                    new ToolTip(
                        _locFile.Get("Button_CannotPlay_Tip",
                            "Both the pulling and playing of any forces in this fleet are not available right now"),
                        200f)))
                {
                    GUISoundManager.GetSingleton().PlayFailure();
                }
            }
            else if (F.IsWholeFleetInPlay())
            {
                if (Button(FtdUiDefs.PULL_FORCE,
                    new ToolTip(
                        _locFile.Get("Button_PullForce_Tip", "Pull out of play all of the forces in this fleet"),
                        200f)))
                {
                    F.PullFleet();
                }
            }
            else if (F.IsWholeFleetOutOfPlay())
            {
                if (Button(FtdUiDefs.PLAY_FORCE,
                    new ToolTip(_locFile.Get("Button_PlayForce_Tip", "Put into play all of the forces in this fleet"),
                        200f)))
                {
                    F.PlayFleet();
                }
            }
            else
            {
                if (Button(FtdUiDefs.PLAY_FORCE,
                    new ToolTip(_locFile.Get("Button_PlayForce_Tip", "Put into play all of the forces in this fleet"),
                        200f)))
                {
                    F.PlayFleet();
                }

                if (Button(FtdUiDefs.PULL_FORCE,
                    new ToolTip(
                        _locFile.Get("Button_PullForce_Tip", "Pull out of play all of the forces in this fleet"),
                        200f)))
                {
                    F.PullFleet();
                }
            }
        }

        // The merge button shows only when the selected forces can merge into this fleet.
        // MixedMovementTypes shows a different icon but does the same merge call. Any other result
        // shows no button.
        var enumFleetMergeRequestReturn = FleetHelper.CanSelectedForcesMergeToFleet(FFSelection.data.SelectedForces, F);
        if (enumFleetMergeRequestReturn == enumFleetMergeRequestReturn.OK)
        {
            if (Button(FtdUiDefs.MERGE_FORCES))
            {
                FleetDistributionChangeSync.Instance.MergeForcesIntoFleet(FFSelection.data.SelectedForces, F);
            }

            // During a tutorial step for this fleet, the merge button just drawn is highlighted.
            if (TutorialSettings.CheckThis.ThisObject(F))
            {
                TutorialSettings.Highlight.ThisRect(GUILayoutUtility.GetLastRect());
            }
        }
        else if (enumFleetMergeRequestReturn == enumFleetMergeRequestReturn.MixedMovementTypes)
        {
            if (Button(FtdUiDefs.MERGE_FORCES_WITH_STRUCTURES))
            {
                FleetDistributionChangeSync.Instance.MergeForcesIntoFleet(FFSelection.data.SelectedForces, F);
            }

            if (TutorialSettings.CheckThis.ThisObject(F))
            {
                TutorialSettings.Highlight.ThisRect(GUILayoutUtility.GetLastRect());
            }
        }

        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Sizes a shared UiDef to an h by h square for this one draw, then clears the overrides again
    /// so other users of the same def keep their own size. For example, h = 22.7 gives a 22-pixel
    /// square. Returns true only for a left click.
    /// </summary>
    private bool Button(UiDef def, ToolTip tip = null)
    {
        def.ClearOverrides();
        def.HeightOverride = (int) h;
        def.WidthOverride = (int) h;
        var input = def.DisplayButton(tip);
        def.ClearOverrides();
        return input == InputType.Left;
    }

    /// <summary>
    /// Draws one force row: the warp button, the play and pull buttons, then the name button that
    /// changes the selection.
    /// </summary>
    private void ForceHeader(Force f, bool inSelection, int index, ref bool firstDone)
    {
        GUILayout.BeginHorizontal();
        DisplayWarpButton(f);
        var forcePlayPermission = ForceManager.Instance.CanIPlayForce(f);
        var forcePullPermission = ForceManager.Instance.CanIPullForce(f);
        // Converts a permission into an icon, a tooltip, a press action and a sound.
        // DisplayNothing hides the button entirely.
        var button = PlayPullEmumsToGuiInfo.Convert(forcePlayPermission);
        if (!button.DisplayNothing && 
            Button(button.UiDef, button.ToolTip))
        {
            button.fnOnPress(f);
            button.fnSoundOnPress();
        }

        var playPullEmumsToGuiInfo = PlayPullEmumsToGuiInfo.Convert(forcePullPermission);
        if (!playPullEmumsToGuiInfo.DisplayNothing &&
            Button(playPullEmumsToGuiInfo.UiDef, playPullEmumsToGuiInfo.ToolTip))
        {
            playPullEmumsToGuiInfo.fnOnPress(f);
            playPullEmumsToGuiInfo.fnSoundOnPress();
        }

        var neededText = "";
        // During a battle, the first out-of-play, non-withdrawn force shows how much more volume
        // it needs: AliveVolume minus what the player team can still spend, rounded. For example,
        // 1200.4 alive against 800 to spend shows " [400 m³ needed]".
        if (!firstDone)
        {
            if (BattleOrchestrator.Battling)
            {
                if (!f.BattleInfo.Withdrawn && f.State == enumForceState.OutOfPlay)
                {
                    neededText = _locFile.Format("String_M3Needed", " [{0} m³ needed]",
                        new object[]
                        {
                            Mathf.Round(f.ZENLELIX.AliveVolume - BattleOrchestrator.Instance.BattleForceManager.PlayerTeam.ToSpend()).ToString()
                        });
                    firstDone = true;
                }
            }
        }

        // The default styles are replaced by the dead-blueprint styles or the out-of-play styles.
        // The selected-style variant is chosen when the force is in the selection.
        var style = _s.STYLE_ForceName;
        var forceNameStyle = _s.STYLE_SelectedForceName;
        if (f.State == enumForceState.Blueprint)
        {
            style = _s.STYLE_ForceName_DeadBlueprint;
            forceNameStyle = _s.STYLE_SelectedForceName_DeadBlueprint;
        }
        else if (f.State == enumForceState.OutOfPlay)
        {
            style = _s.STYLE_ForceName_OutOfPlay;
            forceNameStyle = _s.STYLE_SelectedForceName_OutOfPlay;
        }

        // Keyed by row index, not by force id, so the id follows the row position.
        var tipIds = _tipComposer.Make("forceSelect", index);
        if (GUILayout.Button(new GUIContent(f.GetNameWithStatusColored(false) + neededText, null, tipIds),
                inSelection ? forceNameStyle : style, _lineButtonOptions))
        {
            // Shift-click toggles this force's place in the selection. A plain click replaces the
            // selection with this force.
            if (OptionsListener.ShiftHeld)
            {
                if (inSelection)
                {
                    FFSelection.data.SelectedForces.Remove(f);
                    GUISoundManager.GetSingleton().PlayBeep();
                }
                else
                {
                    FFSelection.data.SelectedForces.Add(f);
                    GUISoundManager.GetSingleton().PlayBeep();
                }
            }
            else
            {
                // Checked before Clear, because the check needs the old selection. Clicking a
                // force that is already the only one selected focuses the camera on it, which is
                // the double click the tooltip describes.
                if (FFSelection.data.SelectedForces.Count == 1 && FFSelection.data.SelectedForces[0] == f)
                {
                    ForceManager.Instance.FocusOnForce(f);
                }

                FFSelection.data.SelectedForces.Clear();
                FFSelection.data.SelectedForces.Add(f);
                GUISoundManager.GetSingleton().PlayBeep();
            }
        }

        if (TutorialSettings.CheckThis.ThisObject(f))
        {
            TutorialSettings.Highlight.ThisRect(GUILayoutUtility.GetLastRect());
        }

        // GUI.backgroundColor is global GUI state, so it is reset to white before later controls
        // are drawn.
        GUI.backgroundColor = Color.white;
        if (GUI.tooltip == tipIds)
        {
            TipDisplayer.Instance.SetTip(f.GetToolTip().Add(Position.AtMouse,
                _locFile.Get("Tip_FocusCameraOnThisForce",
                    "<color=cyan>Hold shift and click to add to existing selection.\nDouble click to focus camera on this force.</color>")));
        }

        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// No button is drawn when warp options are none. The tooltip depends on the warp target, and
    /// it stays null for any value not listed here.
    /// </summary>
    private void DisplayWarpButton(Force f)
    {
        var warpOptions = f.GetWarpOptions();
        if (warpOptions != enumWarpOptions.none)
        {
            ToolTip tip = null;
            if (warpOptions == enumWarpOptions.force)
            {
                tip = ToolTipDictionary.Instance.GetTip(enumToolTip.WarpToForce);
            }
            else if (warpOptions == enumWarpOptions.constructable)
            {
                tip = ToolTipDictionary.Instance.GetTip(enumToolTip.WarpToConstructable);
            }
            else if (warpOptions == enumWarpOptions.teleporter)
            {
                tip = ToolTipDictionary.Instance.GetTip(enumToolTip.WarpToTeleporter);
            }
            else if (warpOptions == enumWarpOptions.chair)
            {
                tip = ToolTipDictionary.Instance.GetTip(enumToolTip.WarpToChair);
            }

            // The same warp action runs whichever warp target the tooltip describes.
            if (Button(FtdUiDefs.WARP_TO_FORCE, tip))
            {
                StrategicAndTacticalActions.TeleportToForce(f);
            }
        }
    }

    /// <summary>
    /// Map view of one fleet. The fleet name button centres the map camera on the fleet's current
    /// position, and that fleet's forces are listed below it. CalcButtonSize runs here because
    /// DisplayForcesInFleetForMap does not call it.
    /// </summary>
    public void StrategicMapViewWithForces(Rect rect, Fleet F)
    {
        CalcButtonSize();
        GUILayout.BeginArea(rect, new GUIContent(""));
        if (GUILayout.Button(new GUIContent(F.GetNameWithStatus(), F.Id.ToString()), LazyLoader.ForceList.Get().STYLE_FleetName,
                _lineButtonOptions))
        {
            GUISoundManager.GetSingleton().PlayBeep();
            MapCameraControl.Instance.CentreOnGameWorldPosition(F.CurrentPosition);
        }

        if (GUI.tooltip == F.Id.ToString())
        {
            TipDisplayer.Instance.SetTip(F.GetToolTip());
        }

        DisplayForcesInFleetForMap(F.forces);
        GUILayout.EndArea();
    }

    /// <summary>
    /// Map version of the force rows. It has no volume suffix and no tutorial highlight, and it
    /// keys tooltip ids by force id instead of row index. It also has its own click rules for the
    /// selection.
    /// </summary>
    private void DisplayForcesInFleetForMap(List<Force> forces)
    {
        GUILayout.BeginVertical(new GUIContent("", "mapForce"), _s.STYLE_Panel);
        _scroll = GUILayout.BeginScrollView(_scroll);
        if (GUI.tooltip == "mapForce")
        {
            TipDisplayer.Instance.SetTip(new ToolTip(
                _locFile.Get("Tip_ForcesInThisFleet", "Browse the forces in this fleet"), 200f));
        }

        if (forces != null)
        {
            for (var i = 0; i < forces.Count; i++)
            {
                var force = forces[i];
                if (force != null)
                {
                    GUILayout.BeginHorizontal();
                    DisplayWarpButton(force);
                    var forcePlayPermission = ForceManager.Instance.CanIPlayForce(force);
                    var forcePullPermission = ForceManager.Instance.CanIPullForce(force);
                    var playInfo = PlayPullEmumsToGuiInfo.Convert(forcePlayPermission);
                    if (!playInfo.DisplayNothing)
                    {
                        // Each force's play and pull icons get their own tooltip ids, so hovering
                        // one row does not show the tip on other rows.
                        playInfo.UiDef.SetToolTipId(_tipComposer.Make("fPlay", force.Id.Id));
                        if (Button(playInfo.UiDef, playInfo.ToolTip))
                        {
                            playInfo.fnOnPress(force);
                            playInfo.fnSoundOnPress();
                        }
                    }

                    var playPullEmumsToGuiInfo = PlayPullEmumsToGuiInfo.Convert(forcePullPermission);
                    if (!playPullEmumsToGuiInfo.DisplayNothing)
                    {
                        playPullEmumsToGuiInfo.UiDef.SetToolTipId(_tipComposer.Make("fPull", force.Id.Id));
                        if (Button(playPullEmumsToGuiInfo.UiDef, playPullEmumsToGuiInfo.ToolTip))
                        {
                            playPullEmumsToGuiInfo.fnOnPress(force);
                            playPullEmumsToGuiInfo.fnSoundOnPress();
                        }
                    }

                    var isSelected = FFSelection.data.SelectedForces.Contains(force);
                    var forceNameStyle = _s.STYLE_SelectedForceName;
                    var style = _s.STYLE_ForceName;
                    if (force.State == enumForceState.Blueprint)
                    {
                        forceNameStyle = _s.STYLE_SelectedForceName_DeadBlueprint;
                        style = _s.STYLE_ForceName_DeadBlueprint;
                    }
                    else if (force.State == enumForceState.OutOfPlay)
                    {
                        forceNameStyle = _s.STYLE_SelectedForceName_OutOfPlay;
                        style = _s.STYLE_ForceName_OutOfPlay;
                    }

                    var tipIds = _tipComposer.Make("forceSelect", force.Id.Id);
                    if (GUILayout.Button(new GUIContent(force.GetNameWithStatusColored(false), null, tipIds),
                        isSelected ? forceNameStyle : style, _lineButtonOptions))
                    {
                        // Clicking a force that is already selected removes it with shift held, or
                        // clears the whole selection without shift. Clicking an unselected force
                        // adds it: shift concatenates, and a plain click focuses on it.
                        if (isSelected)
                        {
                            if (OptionsListener.ShiftHeld)
                            {
                                FFSelection.data.SelectedForces.Remove(force);
                            }
                            else
                            {
                                FFSelection.data.SelectedForces.Clear();
                            }
                        }
                        else
                        {
                            FFSelection.data.AddToSelectedForces(force,
                                OptionsListener.ShiftHeld ? AdditionType.Concat : AdditionType.Focus);
                        }

                        GUISoundManager.GetSingleton().PlayBeep();
                    }

                    GUI.backgroundColor = Color.white;
                    if (GUI.tooltip == tipIds)
                    {
                        TipDisplayer.Instance.SetTip(force.GetToolTip());
                    }

                    GUILayout.EndHorizontal();
                }
            }
        }

        GUILayout.EndScrollView();
        GUILayout.EndVertical();
        GUILayout.FlexibleSpace();
    }

    /// <summary>
    /// Lists the selected fleets for the map. The remove button drops a fleet from
    /// data.SelectedFleets, and clicking a name narrows the selection to that fleet alone. This
    /// method opens no area of its own, so it lays out within the caller's current GUI layout.
    /// </summary>
    public void DisplayMultiFleetsForMap(FleetForceData data)
    {
        CalcButtonSize();
        GUILayout.BeginVertical(new GUIContent("", "mapForce"),
            _s.STYLE_Panel);
        _scroll = GUILayout.BeginScrollView(_scroll);
        if (GUI.tooltip == "mapForce")
        {
            TipDisplayer.Instance.SetTip(new ToolTip(
                _locFile.Get("Tip_FleetsInSelection", "Browse the fleets in the current selection"), 200f));
        }

        if (data.SelectedFleets != null)
        {
            for (var i = 0; i < data.SelectedFleets.Count; i++)
            {
                var fleet = data.SelectedFleets[i];
                if (fleet != null)
                {
                    GUILayout.BeginHorizontal();
                    if (Button(FtdUiDefs.REMOVE_FROM_SELECTION))
                    {
                        data.SelectedFleets.Remove(fleet);
                    }

                    // Keyed by list position, so ids shift when a fleet is removed from the list.
                    var tipIds = _tipComposer.Make("fleetSelect", i);
                    if (GUILayout.Button(new GUIContent(fleet.GetNameWithStatus(), null, tipIds),
                        LazyLoader.ForceList.Get().STYLE_FleetName,
                        _lineButtonOptions))
                    {
                        data.SelectedFleets.Clear();
                        data.SelectedFleets.Add(fleet);
                        GUISoundManager.GetSingleton().PlayBeep();
                    }

                    if (GUI.tooltip == tipIds)
                    {
                        TipDisplayer.Instance.SetTip(fleet.GetToolTip());
                    }

                    GUILayout.EndHorizontal();
                }
            }
        }

        GUILayout.EndScrollView();
        GUILayout.EndVertical();
        GUILayout.FlexibleSpace();
    }
}
