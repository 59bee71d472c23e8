/*
 * Runs the strategic map each frame by passing update, GUI and shutdown calls on to a passive GUI,
 * an active GUI, an order drawer and a box-select helper. The constructor links the active GUI to
 * the passive one, and the SO setter hands the same map asset to the passive GUI. Each update
 * switches a force view to the fleet view. Move orders and drag selection are handled only once
 * the control-disable timer has passed 0.2 seconds, and then both GUIs update.
 */
using System;
using System.Linq;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using SeltaVel.Core.Unity;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.Ui.Displayer;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Planets.Map {
    [Serializable]
    public class StrategicMapControl {
        private ScriptableObjects.SO_Map _SO;

        public ScriptableObjects.SO_Map SO {
            get => _SO;
            // The passive GUI gets every new map asset here, so both objects keep referring to the
            // same one.
            set {
                _SO = value;
                _passiveGUI.SO = value;
            }
        }

        public StrategicMapControlPassiveGUI _passiveGUI = new StrategicMapControlPassiveGUI();
        public StrategicMapControlActiveGUI _activeGUI = new StrategicMapControlActiveGUI();

        private FrameOrderDrawer _orderDrawer =
            new FrameOrderDrawer(new MapReferenceFrame())
                {ShiftAddsAdditionalWaypoint = true, AltSetterSizeInWorld = 500f};

        private MapMultiSelect _multiSelect = new MapMultiSelect();

        public I_MapCameraControl iCamera { get; set; }

        public StrategicMapControl() {
            _activeGUI.iPassive = _passiveGUI;
        }

        public void RegularUpdateEntry() {
            // The map works with fleets, so a force-level view is turned into a fleet-level view
            // before anything else runs.
            if (FFSelection.data.View == enumForceFleetView.force) {
                FFSelection.data.ChangeView(enumForceFleetView.fleet, ViewChange.FleetsToFlagshipsForcesToFleets);
            }

            // For 0.2 seconds after controls are disabled, no orders or selections are taken,
            // though both GUIs still update.
            if (StrategicAndTacticalActions.ControlDisbleTime.Since > 0.2f) {
                HandleMoveOrders();
                HandleClickAndDragSelection();
            }

            _passiveGUI.RegularUpdateEntry();
            _activeGUI.RegularUpdateEntry();
        }

        public void GUIEntry() {
            _passiveGUI.GUIEntry();
            _activeGUI.GUIEntry();
            _orderDrawer.GUI_DrawOrderText();
            _multiSelect.OnGui();

            Game.Battle.BattleOrchestrator.Instance.DisplayYourGui(true);
        }

        public void NotInUse() {
            _activeGUI.NotInUse();
            _passiveGUI.NotInUse();
            _multiSelect.NotInUse();
        }

        private void HandleClickAndDragSelection() {
            // The check runs before the GUI test below, so the box-select helper sees the mouse
            // every frame; when the mouse is over GUI, its result is thrown away.
            var tryToMakeSelection = _multiSelect.CheckForSelection(MapCameraControl.GetGameWorldMousePosition());

            if (GuiDisplayBase.MouseOverGuiElement == MouseOverGuiElementStatus.MouseOverGui)
                return;

            if (tryToMakeSelection != null) {
                // The old selection is cleared before the filter below, so without Shift a box
                // that holds only enemy fleets still empties the selection.
                if (!OptionsListener.ShiftHeld)
                    FFSelection.data.SelectedFleets.Clear();

                tryToMakeSelection.Fleets = tryToMakeSelection.Fleets
                    .Where(t => t.FactionId == GAME_STATE.MyTeam).ToList();
                // Only fleets of the player's own faction count; one own fleet switches the view
                // and adds it.
                if (tryToMakeSelection.Fleets.Count > 0) {
                    FFSelection.data.ChangeView(enumForceFleetView.fleet, ViewChange.WipeOldCategory);
                    foreach (var fleet in tryToMakeSelection.Fleets)
                        FFSelection.data.AddToSelectedFleets(fleet, AdditionType.Single);
                    // A single voice line plays for the whole selection, from one fleet picked by
                    // SelectOneRestriction.
                    AiSoundPlayer.PlayAiVoice(ForceHelper.SelectOneRestriction(tryToMakeSelection.Fleets), "Listening");
                }
            }
        }

        public void HandleMoveOrders() {
            if (FFSelection.data.SelectedFleetCount() > 0) {
                var z = StrategicAndTacticalActions.HandleMoveOrders();

                _orderDrawer.DisplayErrorMessage(z.ErrorString);
                _orderDrawer.SetExtraOrderText(z.DescriptionString);

                // When no order function comes back, only the error and description text are
                // shown.
                if (z.fnGiveOrder != null) {
                    z.fnGiveOrder(_orderDrawer);
                }
            }
        }
    }
}
