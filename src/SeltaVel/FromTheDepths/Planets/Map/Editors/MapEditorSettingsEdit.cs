/*
 * Runs the map editor's world settings screen, which shows four panels: board layout, terrain
 * geometry, physics, and planet name and metadata. It also has a button that opens the game
 * configuration editor. The board layout, terrain and physics panels each have a read-only view
 * and an edit mode. "Begin edit" copies the live WorldSpecification values into private temp
 * fields. The edit controls change only those temps. "Apply" writes them back and triggers the
 * rebuild that panel needs, and "Cancel" just leaves edit mode. The name panel has no edit mode:
 * its text fields and toggles write straight into the planet file header on every GUI pass.
 * GuiEntry draws everything. RegularUpdateEntry polls the order drawer and moves the default spawn
 * position when an order is placed on the map.
 */
using System;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Help;
using SeltaVel.Core.Types;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.Ftd.Maps.Editors;
using SeltaVel.Ftd.Maps.Generation;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.World.Layouts;
using SeltaVel.Ftd.Terrain;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Modding;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Consoles.Examples;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Resources;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Tips;
using UnityEngine;
using Object = System.Object;

namespace SeltaVel.FromTheDepths.Planets.Map.Editors
{


    public class MapEditorSettingsEdit
    {
        /// <summary>
        /// One localisation file shared by every instance. Each Get/Format call passes a key plus
        /// the English text to fall back on.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("Maps_MapEditor_SettingsEdit");
        
        /// <summary>
        /// Source of the GUI styles (panel, scroll view, origin marker) used by every panel.
        /// </summary>
        public SO_MapEditor SO { get; set; }

        /// <summary>
        /// Both drop-downs are built once in the constructor with the same two FallOffMode choices.
        /// Each draw pass only tells them which item is selected and what to do on a pick.
        /// </summary>
        private DropDownMenuAlt<FallOffMode> _ddmSpaceFallOffMode;
        private DropDownMenuAlt<FallOffMode> _ddmAirDensityFallOffMode;

        /// <summary>
        /// One flag per panel. While false, the panel shows live values. While true, it shows edit
        /// controls over the matching temp fields. The flags are independent, so several panels can
        /// be in edit mode at once.
        /// </summary>
        private bool _editingWorldDimensions = false;
        private bool _editingOtherWorldVariables = false;
        private bool _editingPhysicsVariables = false;

        /// <summary>
        /// Holds the screen rectangles for each panel area.
        /// </summary>
        private ScriptableObjects.SO_MapEditorSettings _s = null;
        /// <summary>
        /// Supplies only the text-field styles used in the name and description panel.
        /// </summary>
        private ScriptableObjects.SO_MapEditorFactionSetup _ss = null;

        /// <summary>
        /// Draws the order hint text in GuiEntry. RegularUpdateEntry polls it for a placed order,
        /// and that order sets the default spawn position.
        /// </summary>
        private FrameOrderDrawer _order = new FrameOrderDrawer(new MapReferenceFrame());

        
        #region Variables for the world size
        
        /// <summary>
        /// These starting values are never shown as they are. PrepareDimensionEdit overwrites them
        /// from the live layout before edit mode begins.
        /// </summary>
        private int _tempNorthSouthBoardSectionCount = 15;
        private int _tempEastWestBoardSectionCount = 15;
        private int _tempTerrainsPerBoard = 5;
        
        #endregion
        #region Variables for the world dimensions
        
        /// <summary>
        /// Declared as float but only ever given whole numbers: the edit setter truncates with an
        /// int cast.
        /// </summary>
        private float _tempTerrainSize = 1024f;
        /// <summary>
        /// The temp geometry values are likewise replaced by PrepareOtherEdit before use.
        /// Cancelling leaves them as they were, and the next "Begin edit" overwrites them again.
        /// </summary>
        private int _tempHeightDepth = 500;
        private int _tempTerrainResolution = 257;
        private int _tempStitchWidth = 30;
        private float _tempEdgeEffect = 100;
        
        #endregion
        #region Variables for the physics
        
        /// <summary>
        /// The physics temps are filled by PreparePhysicsEdit. Begins/Ends and Restarts/IsFullAgain
        /// are kept ordered by the edit setters, not by these initial values.
        /// </summary>
        private float _tempSpaceBegins = 500;
        private float _tempSpaceEnds = 900;
        private FallOffMode _tempSpaceFallOffMode = FallOffMode.Linear;

        private float _tempSpaceRestarts = 1800;
        private float _tempSpaceIsFullAgain = 2500;

        private float _tempAirDensityBegins = 300;
        private float _tempAirDensityEnds = 500;
        private FallOffMode _tempAirDensityFallOffMode = FallOffMode.Linear;

        private float _tempWaterLevel = 0;
        /// <summary>
        /// North and east wind are edited as two separate numbers. ApplyPhysicsChanges joins them
        /// into one vector, with east on x and north on z.
        /// </summary>
        private float _tempWindMagnitudeNorth = 1;
        private float _tempWindMagnitudeEast = 1;
        #endregion

        /// <summary>
        /// Scroll offset of the name panel. It is kept in a field because BeginScrollView returns
        /// the new offset each pass, and without storing it the view would snap back to the top.
        /// </summary>
        private Vector2 _nameDescriptionScroll = Vector2.zero;

        /// <summary>
        /// Stores the style source, fetches the two settings assets through LazyLoader, and fills
        /// both drop-downs with their localised items. Nothing here touches the world or the
        /// planet, so the object can be built before a map is loaded.
        /// </summary>
        public MapEditorSettingsEdit(SO_MapEditor SO)
        {
            this.SO = SO;
            _s = LazyLoader.MapEditor_Settings.Get();
            _ss = LazyLoader.MapEditor_FactionSetup.Get();

            _ddmSpaceFallOffMode = new DropDownMenuAlt<FallOffMode>();
            _ddmSpaceFallOffMode.SetItems(
                new DropDownMenuAltItem<FallOffMode>
                {
                    Name = _locFile.Get("DropDown_GravityDropOffLinear", "Gravity Drop Off Linear"),
                    ToolTip = _locFile.Get("DropDown_GravityDropOffLinear_Tip", "Linearly decreases from A to B"),
                    ObjectForAction = FallOffMode.Linear
                },
                new DropDownMenuAltItem<FallOffMode>
                {
                    Name = _locFile.Get("DropDown_GravityDropOffExponential", "Gravity Drop Off Exponential"),
                    ToolTip = _locFile.Get("DropDown_GravityDropOffExponential_Tip", "Begins an exponential decrease starting from A and ending at 1% at B"),
                    ObjectForAction = FallOffMode.ExponentialAToB
                }
            );
            
            _ddmAirDensityFallOffMode = new DropDownMenuAlt<FallOffMode>();
            _ddmAirDensityFallOffMode.SetItems(
                new DropDownMenuAltItem<FallOffMode>
                {
                    Name = _locFile.Get("DropDown_AirDensityDropOffLinear", "Air Density Drop Off Linear"),
                    ToolTip = _locFile.Get("DropDown_AirDensityDropOffLinear_Tip", "Linearly decreases from A to B"),
                    ObjectForAction = FallOffMode.Linear
                },
                new DropDownMenuAltItem<FallOffMode>
                {
                    Name = _locFile.Get("DropDown_AirDensityDropOffExponential", "Air Density Drop Off Exponential"),
                    ToolTip = _locFile.Get("DropDown_AirDensityDropOffExponential_Tip", "Begins an exponential decrease starting from A and ending at 1% at B"),
                    ObjectForAction = FallOffMode.ExponentialAToB
                }
            );
        }


        public void GuiEntry()
        {
            // Converts the planet's default world position into map GUI coordinates so the origin
            // marker can be centred on it.
            Vector2i v = MapToWorld.UniversePositionToGui(Planet.i.File.Header.GetDefaultWorldPosition(), out var x);
            // The marker label shows the spawn altitude (y), rounded to whole metres.
            GuiCommon.DisplayCenteredMap(new GUIContent(_locFile.Format("Gui_Origin", "Origin [{0}m]", Mathf.RoundToInt((float)Planet.i.File.Header.DefaultWorldPosition.y))), SO.STYLE_Origin, v, MapCameraControl.Instance.GetHeight());
            
            // The four panels are drawn in turn. Each one opens its own GUILayout area, so none
            // depends on layout space left by another.
            Gui_Dimensions();
            
            Gui_Other();

            Gui_Physics();

            Gui_NameAndDescriptions();
            
            // Draws the order hint. The matching check for a placed order happens in
            // RegularUpdateEntry, not during the GUI pass.
            _order.GUI_DrawOrderText();

            GUILayout.BeginArea(_s.R_GameConfigurationPanel.Unscale());
            if (MapEditorGuiCommon.NewButton(_locFile.Get("Button_EditConfigurationOptions", "Edit configuration options"), new ToolTip(_locFile.Get("Button_EditConfigurationOptions_Tip", "Edit physics and gameplay parameters. These can also be overriden on a per-instance basis and changed on a per player basis as well- if you let them!"), 200f)))
            {
                // Opens the game configuration editor on the world's GameConfiguration, replacing
                // the current GUI. ChangeStage.WorldScriptable is passed along with it.
                new GameConfigEditUiFtd(Planet.i.World.GameConfiguration, ChangeStage.WorldScriptable).ActivateGui(GuiActivateType.Replace);
            }
            GUILayout.EndArea();
        }
        

        /// <summary>
        /// Polls the order drawer with a fresh map reference frame. A null result means no order
        /// this update, and the spawn position is left unchanged.
        /// </summary>
        public void RegularUpdateEntry()
        {
            OrderPositionAndRotation orderPositionAndRotation = _order.CheckForOrder(new MapReferenceFrame(), 0f, Vector3.zero, false);
            if (orderPositionAndRotation != null)
            {
                // The new spawn position goes straight into the file header. It shows up in the
                // origin marker and the spawn line of the name panel on the next GUI pass.
                Planet.i.File.Header.DefaultWorldPosition = orderPositionAndRotation.UniversePosition;
            }
        }

        /// <summary>
        /// Does nothing. The edit flags and temp values stay in their fields, so a panel left in
        /// edit mode is still in edit mode when the screen is drawn again.
        /// </summary>
        public void NotInUse()
        {

        }

        /// <summary>
        /// Board layout panel. In view mode it shows the live counts. In edit mode it edits
        /// _tempNorthSouthBoardSectionCount, _tempEastWestBoardSectionCount and
        /// _tempTerrainsPerBoard, and Apply rebuilds the whole map.
        /// </summary>
        private void Gui_Dimensions()
        {
            GUILayout.BeginArea(_s.R_WorldDimensionsEditArea.Unscale(), _locFile.Get("Area_WorldDimensions", "World dimensions"), SO.STYLE_Panel);
            {
                if (!_editingWorldDimensions)
                {
                    MapEditorGuiCommon.DisplayAttribute(_locFile.Get("Display_BoardsNorthSouth", "Boards north south"), WorldSpecification.i.BoardLayout.NorthSouthBoardSectionCount, new ToolTip(_locFile.Get("Display_BoardsNorthSouth_Tip", "The number of board sections in the North/South axis. Each board section has a number of editable terrain tiles.\n\n<color=cyan>Default = 15 </color>"), 200f));
                    MapEditorGuiCommon.DisplayAttribute(_locFile.Get("Display_BoardsEastWest", "Boards east west"), WorldSpecification.i.BoardLayout.EastWestBoardSectionCount, new ToolTip(_locFile.Get("Display_BoardsEastWest_Tip", "The number of board sections in the East/West axis. Each board section has a number of editable terrain tiles.\n\n<color=cyan>Default = 15 </color>"), 200f));
                    MapEditorGuiCommon.DisplayAttribute(_locFile.Get("Display_TerrainsPerBoard", "Terrains per board"), WorldSpecification.i.BoardLayout.TerrainsPerBoard, new ToolTip(_locFile.Get("Display_TerrainsPerBoard_Tip", "The number of terrain segments per board section. Each terrain type is customisable.\n\n<color=cyan>Default = 5\nConstraints = Must be an odd number </color>"), 200f));


                    if (MapEditorGuiCommon.Button(_locFile.Get("Button_BeginEdit", "Begin edit"), new ToolTip(_locFile.Get("Button_BeginEdit_Tip", "Editing and applying changes to these settings can require a lot of rework to the map- so avoid doing this once you are a long way into your world creation"), 200f)))
                    {
                        PrepareDimensionEdit();
                    }
                }
                else
                {
                    // Arguments: label, current value, 0, step down, step up, text parse, clamp,
                    // setter, tooltip. Steps of 2 keep an odd count odd, and the clamp forces any
                    // typed value onto an odd number in 1..31.
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_BoardsNorthSouth", "Boards north south"), _tempNorthSouthBoardSectionCount, 0, (float f) => f - 2f, (float f) => f + 2f, (StringToNumConversion s) => s.ReturnIfSuccess(15), (float f) =>
                    {
                        // Clamp first, then bump even values up by one, so the result stays within
                        // 1..31. Examples: 16 becomes 17, 30 becomes 31, and 0 is clamped to 1.
                        f = Mathf.Clamp(f, 1, 31);
                        f += f % 2 == 0 ? 1 : 0;
                        return f;
                    },
                        f => _tempNorthSouthBoardSectionCount = (int) f,
                        new ToolTip(_locFile.Get("Option_BoardsNorthSouth_Tip", "The number of board sections in the North/South axis. Each board section has a number of editable terrain tiles.\n\n<color=cyan>Default = 15 </color>"), 200f));
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_BoardsEastWest", "Boards east west"), _tempEastWestBoardSectionCount, 0, (float f) => f - 2f, (float f) => f + 2f, (StringToNumConversion s) => s.ReturnIfSuccess(15), (float f) =>
                    {
                        f = Mathf.Clamp(f, 1, 31);
                        f += f % 2 == 0 ? 1 : 0;
                        return f;
                    },
                        f => _tempEastWestBoardSectionCount = (int) f,
                        new ToolTip(_locFile.Get("Option_BoardsEastWest_Tip", "The number of board sections in the East/West axis. Each board section has a number of editable terrain tiles.\n\n<color=cyan>Default = 15 </color>"), 200f));
                    // Terrains per board use a different route. The typed text is rounded to an
                    // int and passed through Aux.MakeOddIncrease, while the clamp to 1..11 does no
                    // parity fix. Stepping by 2 from an odd start stays odd because both bounds
                    // are odd. From 5, the steps go 3, 1, then 1 again (since −1 is clamped), and
                    // up 7, 9, 11, then 11 again.
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_TerrainsPerBoard", "Terrains per board"), _tempTerrainsPerBoard, 0, (float f) => f - 2f, (float f) => f + 2f, (StringToNumConversion s) => Aux.MakeOddIncrease(Mathf.RoundToInt(s.ReturnIfSuccess(5))),(float f) => Mathf.Clamp(f, 1, 11),
                        f =>  _tempTerrainsPerBoard = (int) f,
                        new ToolTip(_locFile.Get("Option_TerrainsPerBoard_Tip", "The number of terrain segments per board section. Each terrain type is customisable.\n\n<color=cyan>Default = 5\nConstraints = Must be an odd number </color>"), 200f));

                    // Cancel and Apply share one row. Either one ends edit mode on the next pass.
                    GUILayout.BeginHorizontal();
                    if (MapEditorGuiCommon.Button(_locFile.Get("Button_CancelEdit", "Cancel edit"), new ToolTip(_locFile.Get("Button_CancelEdit_Tip", "Revert all changes."), 200f)))
                    {
                        CancelDimensionChanges();
                    }

                    if (MapEditorGuiCommon.Button(_locFile.Get("Button_Apply", "Apply changes"), new ToolTip(_locFile.Get("Button_Apply_Tip", "Apply your changes to the map. This can cause a lot of changes to the world so check that it has worked before you save your world."), 200f)))
                    {
                        ApplyDimensionChanges();
                    }
                    GUILayout.EndHorizontal();
                }
            }
            GUILayout.EndArea();
        }

        /// <summary>
        /// Copies the live layout into the temps every time, so an edit always starts from the
        /// world's current values and not from an earlier cancelled edit.
        /// </summary>
        private void PrepareDimensionEdit()
        {
            _editingWorldDimensions = true;

            _tempEastWestBoardSectionCount = WorldSpecification.i.BoardLayout.EastWestBoardSectionCount;
            _tempNorthSouthBoardSectionCount = WorldSpecification.i.BoardLayout.NorthSouthBoardSectionCount;
            _tempTerrainsPerBoard = WorldSpecification.i.BoardLayout.TerrainsPerBoard;
        }

        /// <summary>
        /// The order matters. The scale factors must be computed while BoardLayout still holds the
        /// old sizes, because ApplyNewBoardDimensions changes them.
        /// </summary>
        private void ApplyDimensionChanges()
        {
            _editingWorldDimensions = false;

            // Each planet instance gets two scale factors: the new span (board count × terrains
            // per board × terrain size) divided by the current EastWestSize or NorthSouthSize. It
            // also gets the new board counts. For example, going from 15 to 17 east-west boards
            // with 5 terrains of 1024 m gives 87040 m. If the current EastWestSize is 76800 m, the
            // factor is about 1.133.
            Planet.i.ModifyAllInstances(t => t.ApplyNewDimensionScaleFactor((_tempEastWestBoardSectionCount * _tempTerrainsPerBoard * WorldSpecification.i.BoardLayout.TerrainSize) / WorldSpecification.i.BoardLayout.EastWestSize,  (_tempNorthSouthBoardSectionCount * _tempTerrainsPerBoard * WorldSpecification.i.BoardLayout.TerrainSize) / WorldSpecification.i.BoardLayout.NorthSouthSize, _tempEastWestBoardSectionCount, _tempNorthSouthBoardSectionCount) );

            WorldSpecification.i.BoardLayout.ApplyNewBoardDimensions(_tempEastWestBoardSectionCount, _tempNorthSouthBoardSectionCount, _tempTerrainsPerBoard);

            // A new layout needs a new map image and fresh terrain jobs. Without these steps, the
            // map and terrain tiles would still reflect the old grid.
            new MapGenerator().GenerateMap();
            TerrainJobHandler.Instance.Reset();
        }

        /// <summary>
        /// Only leaves edit mode. The world was never touched during editing, so there is nothing
        /// to roll back.
        /// </summary>
        private void CancelDimensionChanges()
        {
            _editingWorldDimensions = false;
        }

        /// <summary>
        /// Terrain geometry panel covering tile size, height range, heightmap resolution, stitch
        /// width and edge effect width. Apply rescales instances and resets terrain caches, but it
        /// does not regenerate the map through MapGenerator.
        /// </summary>
        private void Gui_Other()
        {
            GUILayout.BeginArea(_s.R_OtherDimensionsEditArea.Unscale(), _locFile.Get("Area_Settings", "Other settings"), SO.STYLE_Panel);
            {
                if (!_editingOtherWorldVariables)
                {
                    MapEditorGuiCommon.DisplayAttribute(_locFile.Get("Display_TerrainsSize", "Terrains size [m]"), WorldSpecification.i.BoardLayout.TerrainSize, new ToolTip(_locFile.Get("Display_TerrainsSize_Tip", "The length and width of each terrain segment.\n\n<color=cyan>Default = 1024</color>"), 200f));
                    MapEditorGuiCommon.DisplayAttribute(_locFile.Get("Display_TerrainsHeight/Depth", "Terrains height/depth [m]"), WorldSpecification.i.BoardLayout.WorldHeightAndDepth, new ToolTip(_locFile.Get("Display_TerrainsHeight/Depth_Tip", "The height of the highest mountain and depth of the lowest sea trench.\n\n<color=cyan>Default = 500</color>"), 200f));
                    MapEditorGuiCommon.DisplayAttribute(_locFile.Get("Display_HeightmapResolution", "Heightmap resolution"), WorldSpecification.i.BoardLayout.HeightMapResolution, new ToolTip(_locFile.Get("Display_HeightmapResolution_Tip", "The resolution of each terrain.\n\n<color=cyan>Default = 257\nConstraints = A power of 2, plus 1.</color>"), 200f));

                    MapEditorGuiCommon.DisplayAttribute(_locFile.Get("Display_StitchWidth", "Stitch width"), WorldSpecification.i.BoardLayout.StitchWidth, new ToolTip(_locFile.Get("Display_StitchWidth_Tip", "The number of terrain elements involved in the stitching operation to make seemless terrain.\n\n<color=cyan>Default = 30\n</color>"), 200f));
                    MapEditorGuiCommon.DisplayAttribute(_locFile.Get("Display_EdgeEffectWidth", "Edge effect width"), WorldSpecification.i.BoardLayout.EdgeEffectDistance, new ToolTip(_locFile.Get("Display_EdgeEffectWidth_Tip", "The number of terrain elements involved in calculations regarding edge merging for terrains of different heights and the river tool.\n\n<color=cyan>Default = 100</color>"), 200f));

                    if (MapEditorGuiCommon.Button(_locFile.Get("Button_BeginEdit2", "Begin edit"), new ToolTip(_locFile.Get("Button_BeginEdit2_Tip", "Editing and applying changes here will cause a redraw of the terrain pieces and the map, but is unlikely to cause widespread changes to your world."), 200f)))
                    {
                        PrepareOtherEdit();
                    }
                }
                else
                {
                    // Tile size steps by 100 m within 256..4096. The setter casts to int, so typed
                    // fractions are dropped.
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_TerrainsSize", "Terrains size [m]"), _tempTerrainSize, 0, (float f) => f - 100f, (float f) => f + 100f, (StringToNumConversion s) => s.ReturnIfSuccess(1024),(float f) => Mathf.Clamp(f, 256, 4096), f => _tempTerrainSize = (int)f, new ToolTip(_locFile.Get("Option_TerrainsSize_Tip", "The length and width of each terrain segment.\n\n<color=cyan>Default = 1024</color>"), 200f));
                    // Height and depth step by 50 m within 100..1000.
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_TerrainsHeight/Depth", "Terrains height/depth [m]"), _tempHeightDepth, 0, (float f) => f - 50f, (float f) => f + 50f, (StringToNumConversion s) => s.ReturnIfSuccess(500),(float f) => Mathf.Clamp(f, 100, 1000),f => _tempHeightDepth = (int)f, new ToolTip(_locFile.Get("Option_TerrainsHeight/Depth_Tip", "The height of the highest mountain and depth of the lowest sea trench.\n\n<color=cyan>Default = 500</color>"), 200f));
                    // Heightmap resolution steps by halving or doubling the number of intervals.
                    // From 257, minus gives (256/2)+1 = 129 and plus gives (256×2)+1 = 513. The
                    // results are capped at 129 and 1025, which are also the clamp range for typed
                    // values.
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_HeightmapResolution", "Heightmap resolution"), _tempTerrainResolution, 0, n => Mathf.Max(129, (n-1)/2+1), n => Mathf.Min(1025, (n-1)*2+1), (StringToNumConversion s) => s.ReturnIfSuccess(257),(float f) => Mathf.Clamp(f, 129, 1025), f => _tempTerrainResolution = (int)f, new ToolTip(_locFile.Get("Option_HeightmapResolution_Tip", "The resolution of each terrain.\n\n<color=cyan>Default = 257\nConstraints = A power of 2, plus 1.</color>"), 200f));

                    // Stitch width and edge effect width are capped at half the current temp
                    // resolution, using integer division. For example, 257/2 = 128, so a lower
                    // resolution also lowers the cap for these two fields.
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_StitchWidth", "Stitch width"), _tempStitchWidth, 0, (float f) => f - 1f, (float f) => f + 1f, (StringToNumConversion s) => s.ReturnIfSuccess(30),(float f) => Mathf.Clamp(f, 1, _tempTerrainResolution / 2), (float f) => _tempStitchWidth = (int)f, new ToolTip(_locFile.Get("Option_StitchWidth_Tip", "The number of terrain elements involved in the stitching operation to make seemless terrain.\n\n<color=cyan>Default = 30\n</color>"), 200f));
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_EdgeEffectWidth", "Edge effect width"), _tempEdgeEffect, 0, (float f) => f - 1f, (float f) => f + 1f, (StringToNumConversion s) => s.ReturnIfSuccess(100), (float f) => Mathf.Clamp(f, 1, _tempTerrainResolution / 2), (float f) => _tempEdgeEffect = (int)f, new ToolTip(_locFile.Get("Option_EdgeEffectWidth_Tip", "The number of terrain elements involved in calculations regarding edge merging for terrains of different heights and the river tool.\n\n<color=cyan>Default = 100</color>"), 200f));

                    // Runs after the controls on every pass in edit mode. Any resolution that is
                    // not a power of two plus one is rounded up to the next valid value. For
                    // example, a typed 300 becomes NextPowerOfTwo(299)+1 = 513, and 1000 becomes
                    // 1025. The clamp to 129..1025 keeps the result inside the same range.
                    if (!Mathf.IsPowerOfTwo(_tempTerrainResolution - 1))
                    {
                        _tempTerrainResolution = Mathf.NextPowerOfTwo(_tempTerrainResolution - 1) + 1;
                    }

                    GUILayout.BeginHorizontal();
                    if (MapEditorGuiCommon.Button(_locFile.Get("Button_CancelEdit2", "Cancel edit"), new ToolTip(_locFile.Get("Button_CancelEdit2_Tip", "Revert all changes."), 200f)))
                    {
                        CancelOtherChanges();
                    }

                    if (MapEditorGuiCommon.Button(_locFile.Get("Button_Apply2", "Apply changes"), new ToolTip(_locFile.Get("Button_Apply2_Tip", "Apply your changes to the map. This will cause a redrawing of the map and an update to the in game terrain."), 200f)))
                    {
                        ApplyOtherChanges();
                    }
                    GUILayout.EndHorizontal();
                }
            }
            GUILayout.EndArea();
        }

        /// <summary>
        /// Copies the five live geometry values into the temps so editing starts from the world's
        /// current state.
        /// </summary>
        private void PrepareOtherEdit()
        {
            _editingOtherWorldVariables = true;

            _tempTerrainSize = WorldSpecification.i.BoardLayout.TerrainSize;
            _tempHeightDepth = WorldSpecification.i.BoardLayout.WorldHeightAndDepth;
            _tempTerrainResolution = WorldSpecification.i.BoardLayout.HeightMapResolution;
            _tempStitchWidth = WorldSpecification.i.BoardLayout.StitchWidth;
            _tempEdgeEffect = WorldSpecification.i.BoardLayout.EdgeEffectDistance;
        }

        /// <summary>
        /// As with the board layout apply, the instances are rescaled before TerrainSize is
        /// overwritten, because the factor divides by the current EastWestSize and NorthSouthSize.
        /// </summary>
        private void ApplyOtherChanges()
        {
            _editingOtherWorldVariables = false;
            
            // The factor is the terrain count on an axis times the new tile size, divided by the
            // current span. For example, with 75 terrains east-west, a new size of 2048 and a
            // current EastWestSize of 76800, the factor is 2. The board section counts are passed
            // through unchanged.
            Planet.i.ModifyAllInstances(t =>  t.ApplyNewDimensionScaleFactor((WorldSpecification.i.BoardLayout.EastWestTerrainCount * _tempTerrainSize) / WorldSpecification.i.BoardLayout.EastWestSize,  (WorldSpecification.i.BoardLayout.NorthSouthTerrainCount * _tempTerrainSize) / WorldSpecification.i.BoardLayout.NorthSouthSize, WorldSpecification.i.BoardLayout.EastWestBoardSectionCount, WorldSpecification.i.BoardLayout.NorthSouthBoardSectionCount) );

            WorldSpecification.i.BoardLayout.TerrainSize = _tempTerrainSize;
            WorldSpecification.i.BoardLayout.WorldHeightAndDepth = _tempHeightDepth;
            WorldSpecification.i.BoardLayout.HeightMapResolution = _tempTerrainResolution;
            WorldSpecification.i.BoardLayout.StitchWidth = _tempStitchWidth;
            WorldSpecification.i.BoardLayout.EdgeEffectDistance = _tempEdgeEffect;

            // Drops cached altitude data and restarts terrain jobs, so terrain built with the old
            // size, height or resolution is not reused.
            StaticTerrainAltitude.ResetCache();
            TerrainJobHandler.Instance.Reset();
        }

        /// <summary>
        /// Only leaves edit mode. The temps are refreshed by the next PrepareOtherEdit.
        /// </summary>
        private void CancelOtherChanges()
        {
            _editingOtherWorldVariables = false;
        }

        /// <summary>
        /// Physics panel: gravity fade heights, air density fade heights, the two fall-off modes,
        /// water level and wind. Apply writes everything to WorldSpecification.i.Physics and calls
        /// Changed() last.
        /// </summary>
        private void Gui_Physics()
        {
            GUILayout.BeginArea(_s.R_PhysicsEditArea.Unscale(), _locFile.Get("Area_PhysicsSettings", "Physics settings"), SO.STYLE_Panel);
            {
                if (!_editingPhysicsVariables)
                {
                    MapEditorGuiCommon.DisplayAttribute(_locFile.Get("Display_SpaceStartHeight", "Space start height [m]"), WorldSpecification.i.Physics.SpaceBegins, new ToolTip(_locFile.Get("Display_SpaceStartHeight_Tip", "The height at which gravity starts to drop.\n\n<color=cyan>Default = 500</color>"), 200f));
                    MapEditorGuiCommon.DisplayAttribute(_locFile.Get("Display_SpaceEndHeight", "Space end height [m]"), WorldSpecification.i.Physics.SpaceEnds, new ToolTip(_locFile.Get("Display_SpaceEndHeight_Tip", "The height at which gravity is 0.\n\n<color=cyan>Default = 900</color>"), 200f));
                    // In view mode, the drop-down marks the live mode as selected. Its pick
                    // callback is empty, so choosing an item changes nothing until "Begin edit".
                    _ddmSpaceFallOffMode.List(t => WorldSpecification.i.Physics.SpaceFallOffMode == t, t =>
                    {

                    });
                    
                    MapEditorGuiCommon.DisplayAttribute(_locFile.Get("Display_SpaceRestartHeight", "Space restart height [m]"), WorldSpecification.i.Physics.SpaceRestarts, new ToolTip(_locFile.Get("Display_SpaceRestartHeight_Tip", "The height at which gravity starts to increase again.\n\n<color=cyan>Default = 1800</color>"), 200f));
                    MapEditorGuiCommon.DisplayAttribute(_locFile.Get("Display_SpaceKickedBackIn", "Space kicked back in fully height [m]"), WorldSpecification.i.Physics.SpaceIsFullAgain, new ToolTip(_locFile.Get("Display_SpaceKickedBackIn_Tip", "The height at which gravity is full again.\n\n<color=cyan>Default = 2500</color>"), 200f));
                    
                    MapEditorGuiCommon.DisplayAttribute(_locFile.Get("Display_AirDensityStartHeight", "Air density start height [m]"), WorldSpecification.i.Physics.AirDensityBeings, new ToolTip(_locFile.Get("Display_AirDensityStartHeight_Tip", "The height at which air density starts to drop.\n\n<color=cyan>Default = 300</color>"), 200f));
                    MapEditorGuiCommon.DisplayAttribute(_locFile.Get("Display_AirDensityEndHeight", "Air density end height [m]"), WorldSpecification.i.Physics.AirDensityEnds, new ToolTip(_locFile.Get("Display_AirDensityEndHeight_Tip", "The height at which air density reaches 0.\n\n<color=cyan>Default = 500</color>"), 200f));
                    _ddmAirDensityFallOffMode.List(t => WorldSpecification.i.Physics.AirDensityFallOffMode == t, t =>
                    {

                    });

                    MapEditorGuiCommon.DisplayAttribute(_locFile.Get("Display_WaterLevel", "Water level [m]"), WorldSpecification.i.Physics.WaterLevel, new ToolTip(_locFile.Get("Display_WaterLevel_Tip", "The height of the ocean. Changing this from 0 is not advised.\n\n<color=cyan>Default = 0</color>"), 200f));
                    MapEditorGuiCommon.DisplayAttribute(_locFile.Get("Display_WindMagnitudeNorth/South", "Wind magnitude North/South"), WorldSpecification.i.Physics.WindDirectionAndMagnitude.z, new ToolTip(_locFile.Get("Display_WindMagnitudeNorth/South_Tip", "Strength of the wind in the North(+) South(-) direction.\n\n<color=cyan>Default = 1\n</color>"), 200f));
                    MapEditorGuiCommon.DisplayAttribute(_locFile.Get("Display_WindMagnitudeEast/West", "Wind magnitude East/West"), WorldSpecification.i.Physics.WindDirectionAndMagnitude.x, new ToolTip(_locFile.Get("Display_WindMagnitudeEast/West_Tip", "Strength of the wind in the East(+) West(-) direction.\n\n<color=cyan>Default = 0\n</color>"), 200f));
                    
                    if (MapEditorGuiCommon.Button(_locFile.Get("Button_BeginEdit3", "Begin edit"), new ToolTip(_locFile.Get("Button_BeginEdit3_Tip", "Editing and applying changes here won't cause any major issues."), 200f)))
                    {
                        PreparePhysicsEdit();
                    }
                }
                else
                {
                    // Each setter in the begins/ends pair pushes the other value so that begins ≤
                    // ends always holds. For example, typing 1000 for the start while the end is
                    // 900 moves the end to 1000.
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_SpaceStartHeight", "Space start height [m]"), _tempSpaceBegins, 0, (float f) => f - 25f, (float f) => f + 25f, (StringToNumConversion s) => s.ReturnIfSuccess(500f), (float f) => Mathf.Clamp(f, -1000f, 10000f), (float f) =>
                    {
                        _tempSpaceBegins = f;
                        _tempSpaceEnds = Mathf.Max(_tempSpaceEnds, _tempSpaceBegins);
                    }, new ToolTip(_locFile.Get("Option_SpaceStartHeight_Tip", "The height at which gravity starts to drop.\n\n<color=cyan>Default = 500</color>"), 200f));
                    // The mirror rule: lowering the end below the start pulls the start down to
                    // match it.
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_SpaceEndHeight", "Space end height [m]"), _tempSpaceEnds, 0, (float f) => f - 25f, (float f) => f + 25f, (StringToNumConversion s) => s.ReturnIfSuccess(900f), (float f) => Mathf.Clamp(f, -1000f, 10000f), (float f) =>
                    {
                        _tempSpaceEnds = f;
                        _tempSpaceBegins = Mathf.Min(_tempSpaceBegins, _tempSpaceEnds);
                    }, new ToolTip(_locFile.Get("Option_SpaceEndHeight_Tip", "The height at which gravity is 0.\n\n<color=cyan>Default = 900</color>"), 200f));
                    
                    // In edit mode, a pick writes only the temp mode. The live value changes on
                    // Apply.
                    _ddmSpaceFallOffMode.List(t => _tempSpaceFallOffMode == t, t => _tempSpaceFallOffMode = t);
                    
                    // Restart and full-again are kept at least 100 m apart. Setting the restart to
                    // 2450 while full-again is 2500 raises full-again to max(2550, 2500) = 2550.
                    // This pair allows heights up to 100000, while the begins/ends pair stops at
                    // 10000. No rule ties either pair to the other.
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_SpaceRestartHeight", "Space restart height [m]"), _tempSpaceRestarts, 0, (float f) => f - 25f, (float f) => f + 25f, (StringToNumConversion s) => s.ReturnIfSuccess(1800f), (float f) => Mathf.Clamp(f, -1000f, 100000f), (float f) =>
                    {
                        _tempSpaceRestarts = f;
                        _tempSpaceIsFullAgain = Mathf.Max(_tempSpaceRestarts + 100, _tempSpaceIsFullAgain);
                    }, new ToolTip(_locFile.Get("Option_SpaceRestartHeight_Tip", "The height at which gravity kicks back in\n\n<color=cyan>Default = 1800</color>"), 200f));
                    // The reverse direction: setting full-again to 1850 with the restart at 1800
                    // lowers the restart to min(1750, 1800) = 1750.
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_SpaceKickedBackIn", "Space kicked back in fully height [m]"), _tempSpaceIsFullAgain, 0, (float f) => f - 25f, (float f) => f + 25f, (StringToNumConversion s) => s.ReturnIfSuccess(2500f), (float f) => Mathf.Clamp(f, -1000f, 100000f), (float f) =>
                    {
                        _tempSpaceIsFullAgain = f;
                        _tempSpaceRestarts = Mathf.Min(_tempSpaceIsFullAgain - 100, _tempSpaceRestarts);
                    }, new ToolTip(_locFile.Get("Option_SpaceKickedBackIn_Tip", "The height at which gravity is 100% again.\n\n<color=cyan>Default = 2500</color>"), 200f));
                    
                    // Air density begins and ends follow the same push rule as the gravity pair,
                    // keeping begins ≤ ends.
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_AirDensityStartHeight", "Air density start height [m]"), _tempAirDensityBegins, 0, (float f) => f - 25f, (float f) => f + 25f, (StringToNumConversion s) => s.ReturnIfSuccess(500f), (float f) => Mathf.Clamp(f, -1000f, 10000f), (float f) =>
                    {
                        _tempAirDensityBegins = f;
                        _tempAirDensityEnds = Mathf.Max(_tempAirDensityEnds, _tempAirDensityBegins);
                    }, new ToolTip(_locFile.Get("Option_AirDensityStartHeight_Tip", "The height at which air density starts to drop.\n\n<color=cyan>Default = 300</color>"), 200f));
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_AirDensityEndHeight", "Air density end height [m]"), _tempAirDensityEnds, 0, (float f) => f - 25f, (float f) => f + 25f, (StringToNumConversion s) => s.ReturnIfSuccess(900f), (float f) => Mathf.Clamp(f, -1000f, 10000f), (float f) =>
                    {
                        _tempAirDensityEnds = f;
                        _tempAirDensityBegins = Mathf.Min(_tempAirDensityBegins, _tempAirDensityEnds);
                    }, new ToolTip(_locFile.Get("Option_AirDensityEndHeight_Tip", "The height at which air density reaches 0.\n\n<color=cyan>Default = 500</color>"), 200f));
                    
                    _ddmAirDensityFallOffMode.List(t => _tempAirDensityFallOffMode == t, t => _tempAirDensityFallOffMode = t);
                    
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_WaterLevel", "Water level [m]"), _tempWaterLevel, 0, (float f) => f - 25f, (float f) => f + 25f, (StringToNumConversion s) => s.ReturnIfSuccess(0f), (float f) => Mathf.Clamp(f, -1000f, 10000f),
                        f => _tempWaterLevel = f, new ToolTip(_locFile.Get("Option_WaterLevel_Tip", "The height of the ocean. Changing this from 0 is not advised.\n\n<color=cyan>Default = 0</color>"), 200f));
                    // Wind has the same ±0.25 step and ±10 clamp on both axes. The third argument
                    // here is 2, where every other field in this file passes 0.
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_WindMagnitudeNorth/South", "Wind magnitude North/South"), _tempWindMagnitudeNorth, 2, (float f) => f - 0.25f, (float f) => f + 0.25f, (StringToNumConversion s) => s.ReturnIfSuccess(1f),
                        (float f) => Mathf.Clamp(f, -10, 10), f => _tempWindMagnitudeNorth = f, new ToolTip(_locFile.Get("Option_WindMagnitudeNorth/South_Tip", "Strength of the wind in the North(+) South(-) direction.\n\n<color=cyan>Default = 1\n</color>"), 200f));
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_WindMagnitudeEast/West", "Wind magnitude East/West"), _tempWindMagnitudeEast, 2, (float f) => f - 0.25f, (float f) => f + 0.25f, (StringToNumConversion s) => s.ReturnIfSuccess(0f),
                        (float f) => Mathf.Clamp(f, -10, 10), f => _tempWindMagnitudeEast = f, new ToolTip(_locFile.Get("Option_WindMagnitudeEast/West_Tip", "Strength of the wind in the East(+) West(-) direction.\n\n<color=cyan>Default = 0\n</color>"), 200f));

                    // Cancel and Apply share one row, as in the other two panels.
                    GUILayout.BeginHorizontal();
                    if (MapEditorGuiCommon.Button(_locFile.Get("Button_CancelEdit3", "Cancel edit"), new ToolTip(_locFile.Get("Button_CancelEdit3_Tip", "Revert all changes."), 200f)))
                    {
                        CancelPhysicsChanges();
                    }

                    if (MapEditorGuiCommon.Button(_locFile.Get("Button_Apply3", "Apply changes"), new ToolTip(_locFile.Get("Button_Apply3_Tip", "Apply your changes to the physics parameters.."), 200f)))
                    {
                        ApplyPhysicsChanges();
                    }
                    GUILayout.EndHorizontal();
                }
            }
            GUILayout.EndArea();
        }

        /// <summary>
        /// Copies all eleven physics values, including both fall-off modes and the two wind
        /// components taken from z (north) and x (east) of the live vector.
        /// </summary>
        private void PreparePhysicsEdit()
        {
            _editingPhysicsVariables = true;

            _tempSpaceBegins = WorldSpecification.i.Physics.SpaceBegins;
            _tempSpaceEnds = WorldSpecification.i.Physics.SpaceEnds;
            _tempAirDensityBegins = WorldSpecification.i.Physics.AirDensityBeings;
            _tempAirDensityEnds = WorldSpecification.i.Physics.AirDensityEnds;
            _tempWaterLevel = WorldSpecification.i.Physics.WaterLevel;
            _tempWindMagnitudeNorth = WorldSpecification.i.Physics.WindDirectionAndMagnitude.z;
            _tempWindMagnitudeEast = WorldSpecification.i.Physics.WindDirectionAndMagnitude.x;
            _tempSpaceFallOffMode = WorldSpecification.i.Physics.SpaceFallOffMode;
            _tempAirDensityFallOffMode = WorldSpecification.i.Physics.AirDensityFallOffMode;
            _tempSpaceRestarts = WorldSpecification.i.Physics.SpaceRestarts;
            _tempSpaceIsFullAgain = WorldSpecification.i.Physics.SpaceIsFullAgain;
        }

        /// <summary>
        /// Every field is written before Changed() is called, so whatever Changed() triggers sees
        /// the complete new set and not a half-updated mix.
        /// </summary>
        private void ApplyPhysicsChanges()
        {
            _editingPhysicsVariables = false;

            WorldSpecification.i.Physics.SpaceBegins = _tempSpaceBegins;
            WorldSpecification.i.Physics.SpaceEnds = _tempSpaceEnds;
            WorldSpecification.i.Physics.AirDensityBeings = _tempAirDensityBegins;
            WorldSpecification.i.Physics.AirDensityEnds = _tempAirDensityEnds;
            WorldSpecification.i.Physics.WaterLevel = _tempWaterLevel;
            // Wind goes back into one vector with no vertical part: x is east, y is 0 and z is
            // north, matching how PreparePhysicsEdit read it.
            WorldSpecification.i.Physics.WindDirectionAndMagnitude = new Vector3(_tempWindMagnitudeEast,0,_tempWindMagnitudeNorth);
            WorldSpecification.i.Physics.SpaceFallOffMode = _tempSpaceFallOffMode;
            WorldSpecification.i.Physics.AirDensityFallOffMode = _tempAirDensityFallOffMode;
            WorldSpecification.i.Physics.SpaceRestarts = _tempSpaceRestarts;
            WorldSpecification.i.Physics.SpaceIsFullAgain = _tempSpaceIsFullAgain;
            WorldSpecification.i.Physics.Changed();
        }

        private void CancelPhysicsChanges()
        {
            _editingPhysicsVariables = false;
        }

        /// <summary>
        /// Planet metadata panel. It has no edit or apply step: each text field and toggle assigns
        /// its return value straight to the file header on every GUI pass, so typing takes effect
        /// at once and cannot be cancelled.
        /// </summary>
        private void Gui_NameAndDescriptions()
        {
            GUILayout.BeginArea(_s.R_NameAndDescription.Unscale(), _locFile.Get("Area_Description", "Name and Description"), SO.STYLE_Panel);
            
                // The scroll view lives inside the area and must be closed before the area, which
                // the end of the method does in that order.
                _nameDescriptionScroll = GUILayout.BeginScrollView(_nameDescriptionScroll, SO.STYLE_ScrollView);
                    MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_Name", "Name"), new ToolTip(_locFile.Get("Display_Name_Tip", "Name the planet. The name is internal and does not need to be used for the file name."), 200f));
                    // Name, summary and the three main menu texts edit the ScrapableEnglish string
                    // of their header entries.
                    Planet.i.File.Header.Name.ScrapableEnglish = GUILayout.TextField(Planet.i.File.Header.Name.ScrapableEnglish, _ss.STYLE_NameBox);

                    MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_Summary", "Summary"), new ToolTip(_locFile.Get("Display_Summary_Tip", "Summarise the planet. The summary is not used for anything other than providing players with an overview of the planet before they load it."), 200f));
                    Planet.i.File.Header.Summary.ScrapableEnglish = GUILayout.TextField(Planet.i.File.Header.Summary.ScrapableEnglish, _ss.STYLE_DescriptionBox);

                    MapEditorGuiCommon.DisplayHeader(_locFile.Format("Display_PlanetIdentifierGuid", "Planet Identifier GUID: {0}", Planet.i.File.Header.PlanetIdentifier), new ToolTip(_locFile.Get("Display_PlanetIdentifierGuid_Tip", "The GUID of the planet is a string that uniquely identifies it. This will never change unless you want it to. It can be used to group different versions of the same planet."), 200f));
                    if (MapEditorGuiCommon.StandardButton(_locFile.Get("Button_NewGuid", "Generate a new GUID"), new ToolTip(_locFile.Get("Button_NewGuid_Tip", "Forever branch the planet in a new direction. Do this is you want to be able to distinguish the NEXT SAVE of this planet from all previous saves as a new planet, rather than the latest version of the old planet."), 200f)))
                    {
                        // Nothing changes on the click itself. The planet identifier is
                        // regenerated only if the popup's callback gets true, meaning "Yes" was
                        // chosen.
                        GuiPopUp.Instance.Add(new PopupConfirmation( 
                            _locFile.Get("Popup_NewPlanet", "Identify as a new planet?"),
                            _locFile.Get("Popup_NewPlanet_Desc", "Are you sure you want to generate a new identifier?"),   
                            b =>
                        {
                            if(b)
                                Planet.i.File.Header.GenerateNewPlanetIdentifier();
                        }, "Yes", "No"));
                    }

                    // Display only: this panel shows the version identifier but never sets it.
                    MapEditorGuiCommon.DisplayHeader(_locFile.Format("Display_PlanetVersionGuid", "Planet Version GUID: {0}", Planet.i.File.Header.VersionIdentifier), new ToolTip(_locFile.Get("Display_PlanetVersionGuid_Tip", "The GUID of the planet version is a string that uniquely identifies it. Every single time you save the planet a new GUID is generated for the version. If you want to play online all players must have the same version of the planet."), 200f));
                    
                    // Shows the spawn position set by RegularUpdateEntry, with each axis rounded
                    // to whole metres in east, up, north order.
                    MapEditorGuiCommon.DisplayHeader(_locFile.Format("Display_DefaultSpawnWorldPosition", "Default Spawn World Position [{0},{1},{2}] (east up north)", Mathf.RoundToInt((float)Planet.i.File.Header.DefaultWorldPosition.x),Mathf.RoundToInt((float)Planet.i.File.Header.DefaultWorldPosition.y),Mathf.RoundToInt((float)Planet.i.File.Header.DefaultWorldPosition.z)), new ToolTip(_locFile.Get("Display_DefaultSpawnWorldPosition_Tip", "The default spawn position is used when kicking off tutorials and the 'vanilla' designer. It should be a large area of water with moderate weather. To set the coords right click and drag ( for altitude) on the map."), 200f));

                    if (MapEditorGuiCommon.StandardButton(_locFile.Get("Button_ResetPartsOf", "Reset parts of the world"), new ToolTip(_locFile.Get("Button_ResetPartsOf_Tip", "Click here to reset various parts of the world. You'll be prompted with various resetting options, and if you click NO to all of them then nothing will happen"), 200f)))
                    {
                        // The first popup only guards entry. Answering "Yes" calls ResetOptions,
                        // which queues the actual reset questions.
                        GuiPopUp.Instance.Add(new PopupConfirmation(_locFile.Get("Popup_ExploreResetOptions", "Are you sure you want to explore reset options?"),  _locFile.Get("Popup_ExploreResetOptions_Desc", "Reset options can wipe a lot of hard work. Only proceed if you want to."), b =>
                        {
                            if (b) { ResetOptions(); }
                        }, "Yes", "No"));
                    } 

                    MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_AllowedVersion","Only saves at or above this FTD version can be loaded"), new ToolTip(_locFile.Get("Header_AllowedVersion_Tip", "Type in something like 2.8.4.12 to stop players loading saves made in 2.8.3.11 or below. Leave empty to allow all saves to be loaded. Use this when, for example, the map changes significantly."), 200f));
                    // Stored as free text exactly as typed. This panel does not check or parse it.
                    Planet.i.File.Header.SavesMustBeAtOrAboveThisVersion = GUILayout.TextField(Planet.i.File.Header.SavesMustBeAtOrAboveThisVersion, _ss.STYLE_DescriptionBox);

                   // The song tag fields are plain text. Their tooltips join in the help text from
                   // MusicHashTagHelp.
                   MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_SongHashes","Pick songs for this planet"), new ToolTip(_locFile.Format("Header_SongHashes_Tip", "Pick songs that will always be in the selection for this planet.\n\n{0}\n\n{1}", Effects.MusicManagers.MusicHashTagHelp.PlanetSongUsage, Effects.MusicManagers.MusicHashTagHelp.HashTagFieldDescription), 200f));
                   Planet.i.File.Header.SongHashTags = GUILayout.TextField(Planet.i.File.Header.SongHashTags, _ss.STYLE_DescriptionBox);
                    
                    MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_SongMenuHashes","Pick songs for the main menu of the planet"), new ToolTip(_locFile.Format("Header_SongMenuHashes_Tip", "Pick songs that will be in the selection for this planet when on the main menu.\n\n{0}", Effects.MusicManagers.MusicHashTagHelp.HashTagFieldDescription), 200f)); 
                    Planet.i.File.Header.MainMenuSongHashTags = GUILayout.TextField(Planet.i.File.Header.MainMenuSongHashTags, _ss.STYLE_DescriptionBox);

                    MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_MainMenuCampaignPanelDesc", "Main menu campaign panel description"), new ToolTip(_locFile.Get("Display_MainMenuCampaignPanelDesc_Tip","The text displayed in the main menu campaign panel"), 200f));
                    Planet.i.File.Header.CampaignMainMenuPanelText.ScrapableEnglish = GUILayout.TextField(Planet.i.File.Header.CampaignMainMenuPanelText.ScrapableEnglish,_ss.STYLE_DescriptionBox);

                    MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_MainMenuStoryPanelDesc", "Main menu story mission panel description"), new ToolTip(_locFile.Get("Display_MainMenuStoryPanelDesc_Tip","The text displayed in the main menu story mission panel"), 200f)); 
                    Planet.i.File.Header.StoryMissionMainMenuPanelText.ScrapableEnglish = GUILayout.TextField(Planet.i.File.Header.StoryMissionMainMenuPanelText.ScrapableEnglish, _ss.STYLE_DescriptionBox);

                    MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_MainMenuVehicleDesignerDesc", "Main menu vehicle designer panel description"), new ToolTip(_locFile.Get("Display_MainMenuVehicleDesignerDesc_Tip","The text displayed in the main menu vehicle designer panel"), 200f)); 
                    Planet.i.File.Header.DesignerMainMenuPanelText.ScrapableEnglish = GUILayout.TextField(Planet.i.File.Header.DesignerMainMenuPanelText.ScrapableEnglish,_ss.STYLE_DescriptionBox);

                    // BoolEditor returns the toggle state, and that value is written back on every
                    // pass like the text fields.
                    Planet.i.File.Header.AllowAdventures = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_DisplayAdventureMode","Display Adventure Mode"), Planet.i.File.Header.AllowAdventures, new ToolTip(_locFile.Get("Toggle_DisplayAdventureMode_Tip","Display the adventure mode new/load buttons"), 200f));
                    Planet.i.File.Header.AllowStories = MapEditorGuiCommon.BoolEditor(_locFile.Get("Toggle_DisplayMissionMode","Display Mission Mode"), Planet.i.File.Header.AllowStories, new ToolTip(_locFile.Get("Toggle_DisplayMissionMode_Tip","Display the mission mode launch buttons"), 200f));
                // Closes the scroll view before the area, matching the order in which they were
                // opened.
                GUILayout.EndScrollView();
            GUILayout.EndArea();
        }

        /// <summary>
        /// Queues two separate confirmation popups. Each acts only when its own answer is "Yes", so
        /// answering "No" to both leaves the world and the missions unchanged.
        /// </summary>
        private void ResetOptions()
        {
            GuiPopUp.Instance.Add(new PopupConfirmation(_locFile.Get("Popup_ResetHeightmap","Reset heightmap to 0"), _locFile.Get("Popup_ResetHeightmap_Desc","Set all terrain heights to 0."), 
                b=>
                {
                    if (b)
                    {
                        // Visits every terrain of every board. It sets BaseHeight to −1, unmerges
                        // its edges and sets its biome to grassland.
                        WorldSpecification.i.BoardLayout.AllBoardsFn(t => t.AllTerrainFn(tt =>
                        {
                            tt.BaseHeight = -1;
                            tt.UnmergeEdges();
                            tt.Biome = enumBiome.grassland;
                        }));
                        // Uses the generator held by MapEditorHeightmapControl, then restarts
                        // terrain jobs so the flattened terrain is redrawn.
                        MapEditorHeightmapControl._ourMapGenerator.GenerateMap();
                        TerrainJobHandler.Instance.Reset();
                    }
                }, "Yes", "No"));
            GuiPopUp.Instance.Add(new PopupConfirmation(_locFile.Get("Popup_DeleteAllStoryMissions","Delete all story missions"), _locFile.Get("Popup_DeleteAllStoryMissions_Desc","Delete all story missions? Having a story mission or two as a reference point for making new ones is useful.. so don't delete them until you know how to make them."), 
                b=>
                {
                    if (b)
                    {
                        // Removes every mission instance from the planet's mission list in one
                        // step.
                        Planet.i.Missions.Instances.Clear();
                    }
                }, "Yes", "No"));
        }
    }
}
