/*
 * Lets a map editor paint which faction currently owns, and which faction historically owns, each
 * board section, and draws both as coloured borders. Two brushes are registered with the shared
 * edit handler. Picking a faction in the palette list sets the left-click action of both brushes
 * to assign that faction. Every edit marks the matching border drawer out of date. OnGuiActive
 * regenerates and renders both drawers, RegularUpdateEntry runs brush input and renders, and
 * GUIEntry lays out the markers, the brush palette, the settings, the faction list and the error
 * panels in that order.
 */
namespace SeltaVel.FromTheDepths.Planets.Map.Editors
{
    using System.Collections.Generic;
    using Assets.Scripts.Gui;
    using SeltaVel.Core.Id;
    using SeltaVel.Ftd.Maps.Editors;
    using SeltaVel.Ftd.Planets;
    using SeltaVel.Ftd.Planets.Factions;
    using SeltaVel.Ftd.Planets.Instances.Territory;
    using SeltaVel.Ftd.Planets.World;
    using SeltaVel.Ftd.Planets.World.Layouts;
    using SeltaVel.FromTheDepths.Game;
    using SeltaVel.Localisation;
    using SeltaVel.Localisation.Runtime.FileManagers.Files;
    using SeltaVel.ScriptableObjects;
    using SeltaVel.Ui.Layouts;
    using SeltaVel.Ui.Layouts.DropDowns;
    using SeltaVel.Ui.Resources;
    using SeltaVel.Ui.Tips;
    using UnityEngine;

    /// <summary>
    /// Editor sub-panel whose state lives only for as long as this instance does; the brushes and
    /// drawers it owns reach the map through iEdit and the border drawers.
    /// </summary>
    public class MapInstanceEditor_FactionTerritory : MapEditorSubGUI
    {
        /// <summary>
        /// Filled once by the static constructor, so every instance and the static GUI text share
        /// one localisation file; each Get call passes a key together with English default text.
        /// </summary>
        public static ILocFile            _locFile;
        private        IMapEdit           iEdit;
        /// <summary>
        /// Shared faction-editor state from the lazy loader; it supplies the brush styles and the
        /// panel rectangles used by the GUI methods below.
        /// </summary>
        private        SO_MapEditorFactionState _s = null;
        private        EditBrush          factionPainter;
        private        EditBrush          historicFactionPainter;
        private        Vector2            _errorScroll;
        private        Vector2            _paletteScroll;
        /// <summary>
        /// Rebuilt in the constructor and again each time OnGuiActive runs, so the list reflects
        /// the factions present when the panel becomes active.
        /// </summary>
        private        DropDownMenuAlt<ObjectId> DDM_Factions = null;

        /// <summary>
        /// Border drawer for current ownership, 5 units wide; brush callbacks clear its UpToDate
        /// flag so the next OnGuiActive regenerates it.
        /// </summary>
        public MapBoarderDrawer FactionDrawer { get; set; }

        /// <summary>
        /// Border drawer for historic ownership, drawn 1 unit wide so it stays distinct from the
        /// wider current-owner border.
        /// </summary>
        public MapBoarderDrawer FactionHistoricDrawer { get; set; }
        
        static MapInstanceEditor_FactionTerritory()
        {
            _locFile = Loc.GetFile("Maps_MapInstanceEditor_FactionTerritory");
        }

        public MapInstanceEditor_FactionTerritory(SO_MapEditor SO) : base()
        {
            this.SO = SO;
            _s = LazyLoader.MapEditor_FactionState.Get();
            iEdit = new MapEdit(this.SO);
            SetupDropDownMenuForFactions();
            // Sections with a null owner or a negative owner Id are skipped. ComparisonFn decides
            // whether two sections share an owner by comparing with ==. Each section's colour
            // comes from its owner's faction colour.
            this.FactionDrawer = new MapBoarderDrawer()
                                 {
                                     Width = 5f,
                                     OkayToProcessFn = MBS => MBS.FactionOwnedBy != null && MBS.FactionOwnedBy.Id >= 0,
                                     ComparisonFn = (MBS1, MBS2) => MBS1.FactionOwnedBy == MBS2.FactionOwnedBy,
                                     ColorFn = MBS => FactionSpecifications.i.GetColor(MBS.FactionOwnedBy)
                                 };
            this.FactionHistoricDrawer = new MapBoarderDrawer()
                                         {
                                             Width = 1f,
                                             OkayToProcessFn = MBS => MBS.FactionHistoricallyOwnedBy != null && MBS.FactionHistoricallyOwnedBy.Id >= 0,
                                             ComparisonFn = (MBS1, MBS2) => MBS1.FactionHistoricallyOwnedBy == MBS2.FactionHistoricallyOwnedBy,
                                             ColorFn = MBS => FactionSpecifications.i.GetColor(MBS.FactionHistoricallyOwnedBy)
                                         };
            
            // PaletteSet 3 matches the set number passed to DisplayPalette in GUIEntry, which
            // places this brush in the palette the editor shows. The brush works on whole board
            // sections rather than on terrain.
            this.factionPainter = new EditBrush(_locFile.Get("Brush_FactionPainter", "Faction Painter"), 
                                                new ToolTip(_locFile.Get("Brush_FactionPainter_Tip", "Left click to assign the board section to a faction. Right click to remove all assignments.")),
                                                _s.STYLE_AreaAssignBrush)
                                  {
                                      LeftClickValue = new BrushVar()
                                                       {
                                                           Name = _locFile.Get("Brush_FactionIndex", "Faction index"),
                                                           Used = true,
                                                           Value = 0f,
                                                           ToolTip = new ToolTip(_locFile.Get("Brush_FactionIndex_Tip", "faction index"))
                                                       },
                                      PaletteSet = 3,
                                      UsedOnMapBoardSections = true
                                  };
            // Left click does nothing until MakeOurOwnSimplePalette has set BoardSectionFn, that
            // is, until a faction has been picked. While BoardSectionFn is null, neither the
            // section nor the drawer state changes.
            this.factionPainter.leftclick_fnBoardSection = delegate(MapBoardSection T, float i)
                                                           {
                                                               if (factionPainter.LeftClickValue.BoardSectionFn != null)
                                                               {
                                                                   factionPainter.LeftClickValue.BoardSectionFn(T);
                                                                   this.FactionDrawer.UpToDate = false;
                                                               }
                                                           };
            // Right click clears ownership whatever faction is selected, by writing a newly
            // constructed ObjectId, and then flags the current-owner border for regeneration.
            this.factionPainter.rightclick_fnBoardSection = delegate(MapBoardSection T, float i)
                                                            {
                                                                T.FactionOwnedBy = new ObjectId();
                                                                this.FactionDrawer.UpToDate = false;
                                                            };
            // Registering the brush with iEdit lets the palette list it and lets
            // RegularUpdate_Entry route clicks to it.
            iEdit.AddBrush(factionPainter);
            // Mirrors factionPainter, but it writes FactionHistoricallyOwnedBy and invalidates
            // only the historic drawer. It uses the same palette set, so both brushes appear
            // together.
            this.historicFactionPainter = new EditBrush(_locFile.Get("Brush_HistoricFactionPainter", "Historic Faction Painter"),
                                                        new ToolTip(_locFile.Get("Brush_HistoricFactionPainter_Tip", "Left click to set a board section as being historically owned by a faction. Right click to remove all assignments. Factions will recapture old land in preference to capturing new land.")),
                                                        _s.STYLE_HistoricAssignBrush)
                                          {
                                              LeftClickValue = new BrushVar()
                                                               {
                                                                   Name = _locFile.Get("Brush_FactionIndex2", "Faction index"),
                                                                   Used = true,
                                                                   Value = 0f,
                                                                   ToolTip = new ToolTip(_locFile.Get("Brush_FactionIndex2_Tip", "faction index"))
                                                               },
                                              PaletteSet = 3,
                                              UsedOnMapBoardSections = true
                                          };
            this.historicFactionPainter.leftclick_fnBoardSection = delegate(MapBoardSection T, float i)
                                                                   {
                                                                       if (historicFactionPainter.LeftClickValue.BoardSectionFn != null)
                                                                       {
                                                                           historicFactionPainter.LeftClickValue.BoardSectionFn(T);
                                                                           this.FactionHistoricDrawer.UpToDate = false;
                                                                       }
                                                                   };
            this.historicFactionPainter.rightclick_fnBoardSection = delegate(MapBoardSection T, float i)
                                                                    {
                                                                        T.FactionHistoricallyOwnedBy = new ObjectId();
                                                                        this.FactionHistoricDrawer.UpToDate = false;
                                                                    };
            iEdit.AddBrush(historicFactionPainter);
        }

        /// <summary>
        /// The drawers are regenerated only here. Edits made while the panel is active reach the
        /// drawn borders when this next runs, after their UpToDate flags were cleared.
        /// </summary>
        public override void OnGuiActive()
        {
            SetupDropDownMenuForFactions();
            FactionDrawer.Regenerate();
            FactionHistoricDrawer.Regenerate();

            FactionDrawer.Render();
            FactionHistoricDrawer.Render();
        }

        private void SetupDropDownMenuForFactions()
        {
            DDM_Factions = CommonDropDownMenus.FactionDropDown(false);
        }

        /// <summary>
        /// Brush input is handled first, then both drawers render whatever border data they last
        /// produced; nothing is regenerated on this path.
        /// </summary>
        public override void RegularUpdateEntry()
        {
            iEdit.RegularUpdate_Entry();

            FactionDrawer.Render();
            FactionHistoricDrawer.Render();
        }

        /// <summary>
        /// The marker predicate returns true, so markers are drawn for every board section.
        /// </summary>
        public override void GUIEntry()
        {
            StrategicMapControlPassiveGUI.GUI_BoardSectionMarkers(MBS => true);
            // Reads the palette rectangle from the same lazy-loaded state object that _s holds.
            iEdit.DisplayPalette(LazyLoader.MapEditor_FactionState.Get().R_PaletteRect.Unscale(), 3);
            Gui_Settings();
            MakeOurOwnSimplePalette();
            Gui_Errors();
        }
        
        private void Gui_Errors()
        {
            GUILayout.BeginArea(_s.R_Errors.Unscale(), new GUIContent(_locFile.Get("Area_Errors", "Errors"), "t"), SO.STYLE_Panel);
            _errorScroll = GUILayout.BeginScrollView(_errorScroll, SO.STYLE_ScrollView);

            // The territory check runs again on every GUI pass, so the listed errors and fixes
            // follow the latest edits.
            var errors = InstanceTerritoryChecker.Check();
            MapEditorGuiCommon.DisplayErrorMessagesAndFixes(errors);

            GUILayout.EndScrollView();
            GUILayout.EndArea();
        }

        /// <summary>
        /// The panel borrows its rectangle from the heightmap editor's brush-adjust area. An entry
        /// is shown as selected when it equals factionPainter's IdForComparisons.
        /// </summary>
        public void MakeOurOwnSimplePalette()
        {
            GUILayout.BeginArea(LazyLoader.MapEditor_Heightmap.Get().R_BrushAdjust.Unscale(), _locFile.Get("Area_Palette", "Palette"), SO.STYLE_Panel);
            _paletteScroll = GUILayout.BeginScrollView(_paletteScroll);

            // Choosing faction t sets both brushes at once. Each closure captures t, so later left
            // clicks assign that id. For example, after choosing faction X, a left click with the
            // current painter sets the section's owner to X, while a left click with the historic
            // painter sets its historic owner to X.
            DDM_Factions.List(t => factionPainter.LeftClickValue.IdForComparisons == t, t =>
                                                                                       {
                                                                                           factionPainter.LeftClickValue.IdForComparisons = t;
                                                                                           historicFactionPainter.LeftClickValue.IdForComparisons = t;
                                                                                           factionPainter.LeftClickValue.BoardSectionFn = MBS =>
                                                                                                                                          {
                                                                                                                                              MBS.FactionOwnedBy = t;

                                                                                                                                              FactionDrawer.UpToDate = false;
                                                                                                                                          };
                                                                                           historicFactionPainter.LeftClickValue.BoardSectionFn = MBS =>
                                                                                                                                                  {
                                                                                                                                                      MBS.FactionHistoricallyOwnedBy = t;
                                                                                                                                                      FactionHistoricDrawer.UpToDate = false;
                                                                                                                                                  };
                                                                                       });

            GUILayout.EndScrollView();
            GUILayout.EndArea();
        }

        /// <summary>
        /// The button copies every board's current owner into its historic owner in one pass. Both
        /// drawers are invalidated because the historic borders then match the current ones.
        /// </summary>
        private void Gui_Settings()
        {
            GUILayout.BeginArea(_s.R_SettingsPanel.Unscale(), new GUIContent(_locFile.Get("Area_Settings", "Settings"),_locFile.Get("Area_Settings_Tip", "Settings")), SO.STYLE_Panel);

            if (MapEditorGuiCommon.StandardButton(_locFile.Get("Button_AssignCurrentFaction", "Assign current faction to historic faction for all factions"), new ToolTip(_locFile.Get("Button_AssignCurrentFaction_Tip", "Setting a board section's historic faction to another to 'Faction A' will encourage the AI of 'Faction A' to capture that land back from the faction that currently owns it"), 200)))
            {
                WorldSpecification.i.BoardLayout.AllBoardsFn(t => t.FactionHistoricallyOwnedBy = t.FactionOwnedBy);
                FactionDrawer.UpToDate = false;
                FactionHistoricDrawer.UpToDate = false;
            }

            GUILayout.EndArea();
        }

        /// <summary>
        /// Forwards the inactive notice to the edit handler and to both border drawers, so each can
        /// drop whatever it keeps for display.
        /// </summary>
        public override void NotInUse()
        {
            iEdit.NotInUse();
            FactionDrawer.NotInUse();
            FactionHistoricDrawer.NotInUse();
        }
    }
}
