/*
 * Tracks a left-mouse drag in screen coordinates and turns it into a box selection of forces and
 * fleets. CheckForSelection reads Unity's per-frame button states, so it must be called every
 * frame: the press records the start, holding updates the end point and draws the rectangle, and
 * the release returns the selection. Drags of 3 or fewer points yield nothing. OnGui adds a hint
 * label while a drag is in progress.
 */
using SeltaVel.Core.Drawing;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.Types;
using SeltaVel.Core.Unity;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Planets.Map
{
    public class GuiMultiSelect
    {
        /// <summary>
        /// True from a left-button press until its release; gates both the drawing and the returned
        /// selection.
        /// </summary>
        private bool _currentlyDragging = false;

        /// <summary>
        /// Loaded once by the static constructor, before the first instance or static access.
        /// </summary>
        public static ILocFile _locFile;

        private Vector2 _dragStartPoint;

        private Vector2 _mouseCurrentPoint;

        public GuiMultiSelect()
        {
        }

        static GuiMultiSelect()
        {
            _locFile = Loc.GetFile("Maps_Dragging_GUIMultiSelect");
        }

        private bool BotherWithSelection
        {
            // Euclidean distance between the two screen points; for example, start (100,100) and
            // end (102,102) gives about 2.83, so no box is drawn or returned.
            get { return Vector2.Distance(_dragStartPoint, _mouseCurrentPoint) > 3f; }
        }

        public ClickAndDragSelection CheckForSelection(Vector2 mouseCurrentPoint)
        {
            // Nothing starts, updates or finishes while the pointer is over a GUI element, so a
            // release over a panel leaves the drag flag set until a later release elsewhere.
            if (GuiDisplayBase.MouseOverGuiElement == MouseOverGuiElementStatus.MouseOverElement)
            {
                return null;
            }
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                _dragStartPoint = mouseCurrentPoint;
                _currentlyDragging = true;
            }
            if (_currentlyDragging)
            {
                if (Input.GetKey(KeyCode.Mouse0))
                {
                    _mouseCurrentPoint = mouseCurrentPoint;
                    if (BotherWithSelection)
                    {
                        DrawOrder();
                    }
                }
            }
            // The end point stored while the button was held decides the threshold here, since the
            // release does not update it.
            if (Input.GetKeyUp(KeyCode.Mouse0))
            {
                if (_currentlyDragging)
                {
                    _currentlyDragging = false;
                    if (BotherWithSelection)
                    {
                        return GetSelectionScreenBased();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the selection by projecting each force and fleet to screen space and keeping
        /// those strictly inside the box spanned by the two drag points, whichever corner the drag
        /// began from.
        /// </summary>
        private ClickAndDragSelection GetSelectionScreenBased()
        {
            ClickAndDragSelection clickAndDragSelection = new ClickAndDragSelection();
            Vector3 position = CameraManager.GetSingleton().Position;
            Vector2i vector2i = (Vector2i) _dragStartPoint;
            Vector2i vector2i1 = (Vector2i) _mouseCurrentPoint;
            foreach (Force force in ForceManager.Instance.forces)
            {
                Vector2i vector2i2 = (Vector2i) CameraManager.GetSingleton().GlobalToScreen(force.GetGamePositionOfForce());
                // A strict test on all four sides: with corners (10,10) and (50,40), a force at
                // (30,20) is kept, while one at (50,20) or (30,10) is not.
                if ((vector2i2.x <= Mathf.Min(vector2i.x, vector2i1.x) || vector2i2.x >= Mathf.Max(vector2i1.x, vector2i.x) ||
                     vector2i2.y <= Mathf.Min(vector2i.y, vector2i1.y) ? false : vector2i2.y < Mathf.Max(vector2i1.y, vector2i.y)))
                {
                    clickAndDragSelection.Forces.Add(force);
                }
            }
            foreach (Fleet fleet in FleetManager.Instance.fleets)
            {
                Vector2i vector2i3 = (Vector2i) CameraManager.GetSingleton().GlobalToScreen(fleet.CurrentPosition);
                if ((vector2i3.x <= Mathf.Min(vector2i.x, vector2i1.x) || vector2i3.x >= Mathf.Max(vector2i1.x, vector2i.x) ||
                     vector2i3.y <= Mathf.Min(vector2i.y, vector2i1.y) ? false : vector2i3.y < Mathf.Max(vector2i1.y, vector2i.y)))
                {
                    clickAndDragSelection.Fleets.Add(fleet);
                }
            }
            return clickAndDragSelection;
        }

        public void NotInUse()
        {
        }

        private void DrawOrder()
        {
            if (GuiDisplayBase.MouseOverGuiElement == MouseOverGuiElementStatus.MouseOverElement)
            {
                return;
            }
            // Draws the outline on the screen-space line set as four cyan segments through the
            // corners start, end-x, end and end-y.
            IVectorLineWrapper current = VectorLines.i.VL2DScreen;
            Vector2 dragStart = _dragStartPoint;
            Vector2 dragEnd = _mouseCurrentPoint;
            Vector2 startCorner = new Vector2(dragStart.x, dragStart.y);
            Vector2 endXCorner = new Vector2(dragEnd.x, dragStart.y);
            Vector2 endCorner = new Vector2(dragEnd.x, dragEnd.y);
            Vector2 endYCorner = new Vector2(dragStart.x, dragEnd.y);
            current.Line(startCorner, endXCorner, Color.cyan, 2f, true);
            current.Line(endXCorner, endCorner, Color.cyan, 2f, true);
            current.Line(endCorner, endYCorner, Color.cyan, 2f, true);
            current.Line(endYCorner, startCorner, Color.cyan, 2f, true);
        }

        public void OnGui()
        {
            if (_currentlyDragging)
            {
                // The hint shows only while Shift is not held and the drag has passed the
                // threshold, placed at the mouse in GUI coordinates.
                if (!OptionsListener.ShiftHeld)
                {
                    if (BotherWithSelection)
                    {
                        Vector2i vector2i =
                            (Vector2i) CameraManager.GetSingleton().MousePositionToGuiCoords_GuiOnly();
                        GUI.Label(new Rect((float) vector2i.x, (float) vector2i.y, 200f, 30f),
                            _locFile.Get("Label_HoldShift", "Hold Shift to add to selection"),
                                R_UserInput.SO_OrderDrawing.Get().STYLE_MapOrderDrawerText);
                    }
                }
            }
        }
    }
}
