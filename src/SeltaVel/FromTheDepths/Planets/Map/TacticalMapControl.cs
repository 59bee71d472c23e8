/*
 * Runs the tactical map each frame and splits the work into an update pass and a GUI pass.
 * RegularUpdateEntry switches the selection from the fleet view to the force view. Once input is
 * allowed again, it handles move orders and then drag selection. It then updates the active and
 * passive GUI helpers. GUIEntry draws those helpers, the pending order text, the multi-select box
 * and the battle GUI. _orderDrawer links the two passes: HandleMoveOrders sets its error and
 * description text during the update, and GUIEntry draws that text.
 */
using System.Linq;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.UniverseRepresentation.Orders;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.Ui.Displayer.Types;
using UnityEngine;
using FrameOrderDrawer = SeltaVel.Core.Drawing.FrameOrderDrawer;
using IReferenceFrame = SeltaVel.Core.Frames.IReferenceFrame;

namespace SeltaVel.FromTheDepths.Planets.Map
{
    [System.Serializable]
    public class TacticalMapControl
    {
        public I_MapCameraControl iCamera { get; set; }
        
        //The draw order locator
        private FrameOrderDrawer _orderDrawer = new FrameOrderDrawer(new MapReferenceFrame())
        {
            ShiftAddsAdditionalWaypoint = true,
            AltSetterSizeInWorld = 250
        };
        
        //The Multi Select
        private MapMultiSelect _multiSelect = new MapMultiSelect();
        private TacticalMapControlActiveGUI _activeGUI = new TacticalMapControlActiveGUI();
        private TacticalMapControlPassiveGUI _passiveGUI = new TacticalMapControlPassiveGUI();

        /// <summary>
        /// The field initializer has already set the shift-waypoint and altitude-setter values on
        /// the drawer; only the cross size is set here.
        /// </summary>
        public TacticalMapControl()
        {
            _orderDrawer.CrossSizeInWorld = 10;
        }

        public void RegularUpdateEntry()
        {
            // The tactical map works on forces, so a fleet view is switched to the force view on
            // every update, using the ViewChange.FleetsToFlagshipsForcesToFleets mapping.
            if (FFSelection.data.View == enumForceFleetView.fleet)
            {
                FFSelection.data.ChangeView(enumForceFleetView.force, ViewChange.FleetsToFlagshipsForcesToFleets);
            }

            // Move orders and drag selection are skipped until more than 0.2 s have passed since
            // ControlDisbleTime. The GUI helper updates below still run.
            if (StrategicAndTacticalActions.ControlDisbleTime.Since > 0.2f)
            {
                // Move orders are handled before selection, so an order given this frame goes to
                // the forces that were selected before any new drag result.
                HandleMoveOrders();
                HandleClickAndDragSelection();
            }

            _activeGUI.RegularUpdateEntry();
            _passiveGUI.RegularUpdateEntry();
        }

        public void GUIEntry()
        {
            _activeGUI.GUIEntry();
            _passiveGUI.GUIEntry();
            
            _orderDrawer.GUI_DrawOrderText();
            _multiSelect.OnGui();
            BattleOrchestrator.Instance.DisplayYourGui(true);
        }

        /// <summary>
        /// Lets the helpers drop their state while the map is not shown. _orderDrawer is not told.
        /// </summary>
        public void NotInUse()
        {
            _activeGUI.NotInUse();
            _passiveGUI.NotInUse();
            _multiSelect.NotInUse();
        }

        private void HandleClickAndDragSelection()
        {
            //dragselection
            ClickAndDragSelection select = _multiSelect.CheckForSelection(MapCameraControl.GetGameWorldMousePosition());
            
            //in gui use within fleet area.    
            if (Ui.Displayer.GuiDisplayBase.MouseOverGuiElement == Ui.Displayer.MouseOverGuiElementStatus.GUI) return; 
            
            // CheckForSelection runs before the GUI check above, so the drag keeps being tracked
            // while the mouse is over a GUI element; only applying the result is skipped.
            if (select != null)
            {
                //select units (is shift not held then clear current selection)
                if (!SeltaVel.Core.Unity.OptionsListener.ShiftHeld)
                {
                    // Without shift the old selection is replaced; with shift the dragged forces
                    // are added to the current selection.
                    FFSelection.data.SelectedForces.Clear();
                }
                
                //only select our own units.
                select.Forces = select.Forces.Where(t => t.FactionId == GAME_STATE.MyTeam).ToList();
                
                // The view is wiped only when at least one own force was caught, so an empty drag
                // leaves the view as it was.
                if (select.Forces.Count > 0)
                {
                    FFSelection.data.ChangeView(enumForceFleetView.force, ViewChange.WipeOldCategory);
                }
                foreach (var f in select.Forces)
                {
                    if (f.FactionId == GAME_STATE.MyTeam)
                    {
                        // Forces are toggled. After the clear above, every force starts
                        // unselected; with shift held, an already selected force in the box is
                        // removed.
                        FFSelection.data.AddToSelectedForces(f, AdditionType.toggle);
                    }
                }

                if (select.Forces.Count > 0)
                {
                    // One voice line plays per drag, for the single force that
                    // ForceHelper.SelectOneRestriction picks from the selection.
                    AiSoundPlayer.PlayAiVoice(ForceHelper.SelectOneRestriction(select.Forces), "Listening");
                }
            }
        }
        
        /// <summary>
        /// The error and description text are set on every call, so the previous frame's text is
        /// always replaced. A null fnGiveOrder means no order is issued this frame.
        /// </summary>
        private void HandleMoveOrders()
        {
            OrderInfo orderInfo = StrategicAndTacticalActions.HandleMoveOrders();
            _orderDrawer.DisplayErrorMessage(orderInfo.ErrorString);
            _orderDrawer.SetExtraOrderText(orderInfo.DescriptionString);
            if(orderInfo.fnGiveOrder != null)
            {
                orderInfo.fnGiveOrder.Invoke(_orderDrawer);
            }
        }
    }
}
