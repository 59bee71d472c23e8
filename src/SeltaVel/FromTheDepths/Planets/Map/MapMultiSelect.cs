/*
 * Box selection made by dragging the left mouse button across the map, tracked in game-world
 * positions. CheckForSelection, called every frame with the mouse's game position, records the
 * press point, draws a flat rectangle on the map while the button is held, and on release returns
 * the forces and fleets whose GUI positions fall inside the box. While a battle is active, only
 * forces still in the fight are eligible and fleets are left out. OnGui adds a hint label during a
 * drag.
 */
using SeltaVel.Core.Drawing;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.Types;
using SeltaVel.Core.Unity;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Planets.Map
{
    public class MapMultiSelect
    {
        private bool _currentlyDragging = false;

        public static ILocFile _locFile;

        /// <summary>
        /// Both positions are in game-world space; they are mapped onto the map only for drawing
        /// and into GUI space only for hit testing.
        /// </summary>
        private Vector3 _dragStartPosition = Vector3.zero;

        private Vector3 _mouseCurrentPosition = Vector3.zero;

        static MapMultiSelect()
        {
            _locFile = Loc.GetFile("Maps_Dragging_MapMultiSelect");
        }

        private Vector3 StartPositionMap
        {
            get { return MapToWorld.GameToGameOnMap(_dragStartPosition); }
        }

        private Vector3 EndPositionMap
        {
            get { return MapToWorld.GameToGameOnMap(_mouseCurrentPosition); }
        }

        private bool BotherWithSelection
        {
            // Measured between game-world positions rather than on screen; a drag from (0,0,0) to
            // (15,0,15) is about 21.2 and so counts.
            get { return Vector3.Distance(_dragStartPosition, _mouseCurrentPosition) > 20f; }
        }

        public ClickAndDragSelection CheckForSelection(Vector3 mouseGlobalPosition)
        {
            // Unlike the screen-space selector, there is no over-GUI check here; only DrawOrder
            // skips while the pointer is over a GUI element.
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                _dragStartPosition = mouseGlobalPosition;
                _currentlyDragging = true;
            }
            if (_currentlyDragging)
            {
                if (Input.GetKey(KeyCode.Mouse0))
                {
                    _mouseCurrentPosition = mouseGlobalPosition;
                    if (BotherWithSelection) DrawOrder();
                }
            }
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

        private ClickAndDragSelection GetSelectionScreenBased()
        {
            ClickAndDragSelection clickAndDragSelection = new ClickAndDragSelection();
            // The bool output of GamePositionToGui is discarded; only the coordinates are
            // compared.
            var vector2i = MapToWorld.GamePositionToGui(_dragStartPosition, out bool _);
            var gui = MapToWorld.GamePositionToGui(_mouseCurrentPosition, out bool _);

            foreach (var force in ForceManager.Instance.forces)
            {
                // During a battle, forces not included in it or already withdrawn cannot be
                // picked.
                if (BattleOrchestrator.Active)
                {
                    if (!force.BattleInfo.IncludedInBattle)
                    {
                        continue;
                    }

                    if (force.BattleInfo.Withdrawn)
                    {
                        continue;
                    }
                }
                
                var intv = MapToWorld.GamePositionToGui(force.GetGamePositionOfForce(), out bool _);
                // Strict bounds on both axes: corners (100,100) and (300,200) keep a force at
                // (150,150) but not one at (300,150).
                if (intv.x > Mathf.Min(vector2i.x, gui.x) && intv.x < Mathf.Max(gui.x, vector2i.x) &&
                    intv.y > Mathf.Min(vector2i.y, gui.y) && intv.y < Mathf.Max(gui.y, vector2i.y))
                {
                    clickAndDragSelection.Forces.Add(force);
                }
            }
            // Fleets are selectable only outside a battle.
            if (!BattleOrchestrator.Active)
            {
                foreach (var fleet in FleetManager.Instance.fleets)
                {
                    var intv = MapToWorld.GamePositionToGui(fleet.CurrentPosition, out bool _);
                    if (intv.x <= Mathf.Min(vector2i.x, gui.x) || intv.x >= Mathf.Max(gui.x, vector2i.x) ||
                        intv.y <= Mathf.Min(vector2i.y, gui.y) || intv.y >= Mathf.Max(gui.y, vector2i.y))
                    {
                        continue;
                    }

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
            IVectorLineWrapper current = VectorLines.i.Current;
            Vector3 startPositionMap = StartPositionMap;
            Vector3 endPositionMap = EndPositionMap;
            // All four corners use the start point's map height, so the outline lies flat in x and
            // z even if the end point sits higher or lower.
            Vector3 startCorner = new Vector3(startPositionMap.x, startPositionMap.y, startPositionMap.z);
            Vector3 endXCorner = new Vector3(endPositionMap.x, startPositionMap.y, startPositionMap.z);
            Vector3 endCorner = new Vector3(endPositionMap.x, startPositionMap.y, endPositionMap.z);
            Vector3 endZCorner = new Vector3(startPositionMap.x, startPositionMap.y, endPositionMap.z);
            current.Line(startCorner, endXCorner, Color.cyan, 2f);
            current.Line(endXCorner, endCorner, Color.cyan, 2f);
            current.Line(endCorner, endZCorner, Color.cyan, 2f);
            current.Line(endZCorner, startCorner, Color.cyan, 2f);
        }

        public void OnGui()
        {
            if (_currentlyDragging)
            {
                if (!OptionsListener.ShiftHeld)
                {
                    // The same hint as the screen-space selector, keyed in this class's own
                    // localisation file.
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
