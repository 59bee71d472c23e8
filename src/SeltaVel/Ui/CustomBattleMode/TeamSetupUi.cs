/*
 * Builds the editor window for one team of a custom battle. The window holds team totals,
 * formation spacing sliders, one block per blueprint with remove, select and replace buttons and a
 * per-vehicle breakdown, and an "add blueprint" file picker. Below those come the staged spawn
 * angle and altitude defaults, the fleet colours with faction presets and, when materials are not
 * symmetric, the team's starting material. Control callbacks write straight into the team, its
 * blueprints or the shared settings. Changes to the blueprint list or the selection go through
 * `TriggerRebuild`, so the window is requested to be rebuilt whenever text formatted at build time
 * would go stale.
 */
namespace SeltaVel.Ui.CustomBattleMode
{
    using System.Linq;
    using Assets.Scripts.Gui;
    using Assets.Scripts.Persistence;
    using SeltaVel.Core.Serialisation.Parameters.Prototypes;
    using SeltaVel.Ftd.Planets.Factions;
    using SeltaVel.Localisation;
    using SeltaVel.Localisation.Runtime.FileManagers.Files;
    using SeltaVel.Modding;
    using SeltaVel.Ui.Consoles;
    using SeltaVel.Ui.Consoles.Getters;
    using SeltaVel.Ui.Consoles.Interpretters.Subjective;
    using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
    using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons.Custom;
    using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
    using SeltaVel.Ui.Consoles.Segments;
    using SeltaVel.Ui.Displayer.Types;
    using SeltaVel.Ui.Special.PopUps;
    using SeltaVel.Ui.Tips;
    using SeltaVel.Ui.TreeSelection;
    using UnityEngine;

    internal class TeamSetupUi : ConsoleUi<CustomBattleSettings>
    {
        /// <summary>
        /// Shared by every instance. Each `Get` or `Format` call below passes a key together with a
        /// default English text.
        /// </summary>
        public static ILocFile _locFile = Loc.GetFile("CustomBattles_TeamSetupUI");

        /// <summary>
        /// Reference to the blueprint whose spawn angle and altitude sliders are shown. Null means
        /// none are shown. Compared by reference, not by value.
        /// </summary>
        private CustomBattleBlueprint _selectedBlueprint = null;

        /// <summary>
        /// The screen that owns this window. It is rebuilt alongside this one by `FullRebuild`.
        /// </summary>
        private ConsoleUiScreen _parentScreen;

        /// <summary>
        /// Name used to find or open the window on the next build. It is empty on the first build
        /// and afterwards holds the team name set in `BuildInterface`.
        /// </summary>
        private string _previousWindowName = "";

        private CustomBattleSetupTeam _team;

        /// <summary>
        /// Staged default spawn angle, copied from the settings when constructed. Moving its slider
        /// changes only this field until one of the set-default or apply buttons is pressed.
        /// </summary>
        private float _angleDefault;

        /// <summary>
        /// Staged default spawn altitude. It follows the same staging rule as the angle above.
        /// </summary>
        private float _altitudeDefault;

        public TeamSetupUi(CustomBattleSettings focus, CustomBattleSetupTeam team, ConsoleUiScreen parentScreen) : base(focus)
        {
            _parentScreen = parentScreen;
            _team = team;
            _angleDefault = focus.BlueprintSpawnAngleDefault;
            _altitudeDefault = focus.BlueprintSpawnAltitudeDefault;
        }

        /// <summary>
        /// The team creates the blueprint from the file name and the settings, and hands it back.
        /// Selecting it right away makes its spawn sliders appear on the rebuild.
        /// </summary>
        private void AddBlueprint(string fileName)
        {
            SelectBlueprint(_team.AddBlueprint(fileName, _focus));
        }

        private void SelectBlueprint(CustomBattleBlueprint blueprint)
        {
            _selectedBlueprint = blueprint;
            TriggerRebuild();
        }

        private void RemoveBlueprint(CustomBattleBlueprint blueprint)
        {
            // The selection is cleared before removal so that `_selectedBlueprint` never points at
            // a blueprint that has left the team.
            if(blueprint == _selectedBlueprint)
                SelectBlueprint(null);
            _team.RemoveBlueprint(blueprint);
            TriggerRebuild();
        }

        /// <summary>
        /// Only the file name on the existing object changes, so its spawn angle, altitude and
        /// other per-blueprint fields stay as they were. Both this window and the parent screen are
        /// then rebuilt.
        /// </summary>
        private void ChangeFileName(CustomBattleBlueprint blueprint, string fileName)
        {
            blueprint.FileName = fileName;
            FullRebuild();
        }

        public void FullRebuild()
        {
            _parentScreen.TriggerRebuild();
            TriggerRebuild();
        }

        /// <summary>
        /// Reference equality. This is used by the select button's text colour to highlight the
        /// current choice.
        /// </summary>
        private bool IsSelected(CustomBattleBlueprint blueprint)
        {
            return _selectedBlueprint == blueprint;
        }

        /// <summary>
        /// Lays out the sections top to bottom. Summary numbers and blueprint names are formatted
        /// once here, so they only change after a rebuild. The sliders and colour buttons instead
        /// read their values through functions.
        /// </summary>
        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            // The window is looked up by the name from the previous build and then renamed to the
            // team name. That way a renamed team still finds its old window once, before the
            // stored name catches up.
            ConsoleWindow consoleWindow = NewWindow(0, _previousWindowName, WindowSizing.GetRhs());
            _previousWindowName = (consoleWindow.Name = string.Format("{0}", _team.Name));
            consoleWindow.DisplayTextPrompt = false;
            consoleWindow.Screen.CreateHeader(_locFile.Get("Header_TeamStatistics", "Team statistics"), new ToolTip(_locFile.Get("Header_TeamStatistics_Tip", "Statistics of this team")), InsertPosition.ExistingElementAggregate);
            // Four columns, filled by the four summary displays below, so they sit on a single
            // row.
            ScreenSegmentTable summaryTable = consoleWindow.Screen.CreateTableSegment(4);
            summaryTable.SqueezeTable = false;
            summaryTable.AddInterpretter<SubjectiveDisplay<CustomBattleSetupTeam>>(SubjectiveDisplay<CustomBattleSetupTeam>.Quick(_team, M.m<CustomBattleSetupTeam>(_locFile.Format("Display_Blueprints", "{0} blueprints", _team.Blueprints.Count))));
            // Vehicles are summed over all blueprints. For example, blueprints with 1 and 3
            // vehicles give "4 vehicles".
            summaryTable.AddInterpretter<SubjectiveDisplay<CustomBattleSetupTeam>>(SubjectiveDisplay<CustomBattleSetupTeam>.Quick(_team, M.m<CustomBattleSetupTeam>(_locFile.Format("Display_Vehicles", "{0} vehicles", _team.Blueprints.Sum((CustomBattleBlueprint bp) => bp.VehicleCount)))));
            summaryTable.AddInterpretter<SubjectiveDisplay<CustomBattleSetupTeam>>(SubjectiveDisplay<CustomBattleSetupTeam>.Quick(_team, M.m<CustomBattleSetupTeam>(_locFile.Format("Display_Materials", "{0} materials", _team.TotalMaterialCost))));
            summaryTable.AddInterpretter<SubjectiveDisplay<CustomBattleSetupTeam>>(SubjectiveDisplay<CustomBattleSetupTeam>.Quick(_team, M.m<CustomBattleSetupTeam>(_locFile.Format("Display_Blocks", "{0} blocks", _team.TotalBlocksCount))));
            ScreenSegmentStandard screenSegmentStandard = consoleWindow.Screen.CreateStandardSegment();
            // Range 1 to 100 in steps of 1. The setter truncates the float to an int, so 3.9 would
            // be stored as 3.
            screenSegmentStandard.AddInterpretter<SubjectiveFloatClampedWithBar<CustomBattleSetupTeam>>(SubjectiveFloatClampedWithBar<CustomBattleSetupTeam>.Quick(_team, 1f, 100f, 1f, M.m((CustomBattleSetupTeam team) => team.MaxBlueprintsPerRow), _locFile.Get("Bar_BlueprintsPerRow", "{0} blueprints per row"), delegate(CustomBattleSetupTeam team, float f)
            {
                team.MaxBlueprintsPerRow = (int)f;
            }, new ToolTip(_locFile.Get("Bar_BlueprintsPerRow_Tip", "The number of blueprints spawned side by side. Extra blueprints are spawned behind the first row"))));
            // Spacing in metres between neighbours in the same row, from 1 to 1000 in steps of 1.
            screenSegmentStandard.AddInterpretter<SubjectiveFloatClampedWithBar<CustomBattleSetupTeam>>(SubjectiveFloatClampedWithBar<CustomBattleSetupTeam>.Quick(_team, 1f, 1000f, 1f, M.m((CustomBattleSetupTeam team) => team.RowSpacing), _locFile.Get("Bar_SidewaysDistance", "{0}m sideways distance"), delegate(CustomBattleSetupTeam team, float f)
            {
                team.RowSpacing = f;
            }, new ToolTip(_locFile.Get("Bar_SidewaysDistance_Tip", "The spawn distance between blueprints in the same row"))));
            // Spacing in metres between one row and the row behind it, with the same 1 to 1000
            // range.
            screenSegmentStandard.AddInterpretter<SubjectiveFloatClampedWithBar<CustomBattleSetupTeam>>(SubjectiveFloatClampedWithBar<CustomBattleSetupTeam>.Quick(_team, 1f, 1000f, 1f, M.m((CustomBattleSetupTeam team) => team.ColumnSpacing), _locFile.Get("Bar_BackwardsDistance", "{0}m backwards distance"), delegate(CustomBattleSetupTeam team, float f)
            {
                team.ColumnSpacing = f;
            }, new ToolTip(_locFile.Get("Bar_BackwardsDistance_Tip", "The distance between one row of blueprints and the row behind it"))));
            consoleWindow.Screen.CreateHeader(_locFile.Get("Header_Blueprints", "Blueprints"), new ToolTip(_locFile.Get("Header_Blueprints_Tip", "Blueprints in this team")), InsertPosition.ExistingElementAggregate);
            // Each blueprint gets a two-column button row, a vehicle table, the spawn sliders when
            // selected, and 20 units of space before the next one.
            foreach(var bp in _team.Blueprints)
            {
                ScreenSegmentTable blueprintRow = consoleWindow.Screen.CreateTableSegment(2);
                blueprintRow.eTableOrder = ScreenSegmentTable.TableOrder.Horizontal;
                blueprintRow.SqueezeTable = false;
                // The larger of the two style sizes is used, so the delete button is square and
                // the select button matches its height.
                float buttonSize = Mathf.Max(global::SeltaVel.Ui.Consoles.Styles.ConsoleStyles.Instance.HudKeyDimension, global::SeltaVel.Ui.Consoles.Styles.ConsoleStyles.Instance.HeightOfCommonStyles);
                global::SeltaVel.Ui.Consoles.PixelSizing pixelSizing = new global::SeltaVel.Ui.Consoles.PixelSizing(buttonSize, global::SeltaVel.Ui.Consoles.Dimension.Height);
                global::SeltaVel.Ui.Consoles.PixelSizing widthSizing = new global::SeltaVel.Ui.Consoles.PixelSizing(buttonSize, global::SeltaVel.Ui.Consoles.Dimension.Width);
                // Deleting goes through `RemoveBlueprint`, which also clears the selection when
                // the deleted blueprint was selected.
                blueprintRow.AddInterpretter<SubjectiveButtonSpecialDelete<CustomBattleBlueprint>>(new SubjectiveButtonSpecialDelete<CustomBattleBlueprint>(bp, M.m<CustomBattleBlueprint>(new ToolTip(_locFile.Get("Button_RemoveThisBlueprint", "Remove this blueprint from the team"))), M.m<CustomBattleBlueprint>(""), delegate (CustomBattleBlueprint I)
                {
                    RemoveBlueprint(I);
                }, new string[0])
                {
                    PrescribedHeight = pixelSizing,
                    PrescribedWidth = widthSizing
                });
                // A left click selects the blueprint. The text colour is evaluated per blueprint,
                // so only the selected one shows cyan. A right click opens the blueprint file
                // browser, and only a confirmed pick (b true) swaps the file via `ChangeFileName`.
                blueprintRow.AddInterpretter<SubjectiveButton<CustomBattleBlueprint>>(SubjectiveButton<CustomBattleBlueprint>.Quick(bp, $"{bp.Name}", new ToolTip(_locFile.Get("Button_Select_Tip", "Select this blueprint. Right click to replace the blueprint but keep the settings")), delegate (CustomBattleBlueprint blueprint)
                {
                    SelectBlueprint(blueprint);
                }).With(x => x.TextColor = M.m((CustomBattleBlueprint I) => IsSelected(I) ? Color.cyan : Color.white)).With(x => x.PrescribedHeight = pixelSizing).With(x => x.fnEffectRightClick = delegate (CustomBattleBlueprint blueprint)
                {
                    GuiPopUp.Instance.Add(new PopupTreeView(_locFile.Get("Popup_SelectBlueprint", "Select Blueprint"), FtdGuiUtils.GetFileBrowserFor(GameFolders.GetCombinedBlueprintFolder(false)), delegate (string s, bool b)
                    {
                        if (b)
                        {
                            ChangeFileName(blueprint, s);
                        }
                    }));
                }));
                // Three columns per vehicle: name, materials and blocks. The extra row leaves room
                // for the totals line.
                ScreenSegmentTable vehicleTable = consoleWindow.Screen.CreateTableSegment(3, bp.VehicleCount + 1);
                foreach(CustomBattleSetupVehicle customBattleSetupVehicle in bp.Vehicles)
                {
                    vehicleTable.AddInterpretter<SubjectiveDisplay<CustomBattleBlueprint>>(SubjectiveDisplay<CustomBattleBlueprint>.Quick(bp, M.m<CustomBattleBlueprint>(string.Format("{0}", customBattleSetupVehicle.Name)))).Justify = new TextAnchor?(TextAnchor.MiddleLeft);
                    vehicleTable.AddInterpretter<SubjectiveDisplay<CustomBattleBlueprint>>(SubjectiveDisplay<CustomBattleBlueprint>.Quick(bp, M.m<CustomBattleBlueprint>(_locFile.Format("Display_Materials", "{0} materials", customBattleSetupVehicle.MaterialCost)))).Justify = new TextAnchor?(TextAnchor.MiddleLeft);
                    vehicleTable.AddInterpretter<SubjectiveDisplay<CustomBattleBlueprint>>(SubjectiveDisplay<CustomBattleBlueprint>.Quick(bp, M.m<CustomBattleBlueprint>(_locFile.Format("Display_Blocks", "{0} blocks", customBattleSetupVehicle.BlockCount)))).Justify = new TextAnchor?(TextAnchor.MiddleLeft);
                }
                // Totals appear only with two or more vehicles, since for a single vehicle they
                // would repeat its own line.
                if(bp.VehicleCount > 1)
                {
                    vehicleTable.AddInterpretter<SubjectiveDisplay<CustomBattleBlueprint>>(SubjectiveDisplay<CustomBattleBlueprint>.Quick(bp, M.m<CustomBattleBlueprint>(_locFile.Get("Display_Total", "Total:")))).Justify = new TextAnchor?(TextAnchor.MiddleLeft);
                    vehicleTable.AddInterpretter<SubjectiveDisplay<CustomBattleBlueprint>>(SubjectiveDisplay<CustomBattleBlueprint>.Quick(bp, M.m<CustomBattleBlueprint>(_locFile.Format("Display_Materials", "{0} materials", bp.MaterialCost)))).Justify = new TextAnchor?(TextAnchor.MiddleLeft);
                    vehicleTable.AddInterpretter<SubjectiveDisplay<CustomBattleBlueprint>>(SubjectiveDisplay<CustomBattleBlueprint>.Quick(bp, M.m<CustomBattleBlueprint>(_locFile.Format("Display_Blocks", "{0} blocks", bp.BlockCount)))).Justify = new TextAnchor?(TextAnchor.MiddleLeft);
                }
                // Spawn controls appear only under the selected blueprint. Angle runs from -180 to
                // 180 degrees and altitude from -5000 to 5000 metres, both in steps of 0.1.
                if(bp == _selectedBlueprint)
                {
                    ScreenSegmentStandardHorizontal screenSegmentStandardHorizontal = consoleWindow.Screen.CreateStandardHorizontalSegment();
                    screenSegmentStandardHorizontal.AddInterpretter<SubjectiveFloatClampedWithBarFromMiddle<CustomBattleBlueprint>>(SubjectiveFloatClampedWithBarFromMiddle<CustomBattleBlueprint>.Quick(bp, -180f, 180f, 0.1f, 0f, M.m((CustomBattleBlueprint I) => I.SpawnAngle), _locFile.Get("Bar_SpawnAngle", "{0}° spawn angle"), delegate(CustomBattleBlueprint blueprint, float f)
                    {
                        blueprint.SpawnAngle = f;
                    }, new ToolTip(_locFile.Get("Bar_SpawnAngle_Tip", "Angle at which the blueprint spawns. At 0° it points straight at the enemy"))));
                    screenSegmentStandardHorizontal.AddInterpretter<SubjectiveFloatClampedWithBarFromMiddle<CustomBattleBlueprint>>(SubjectiveFloatClampedWithBarFromMiddle<CustomBattleBlueprint>.Quick(bp, -5000f, 5000f, 0.1f, 0f, M.m((CustomBattleBlueprint I) => I.SpawnAltitude), _locFile.Get("Bar_SpawnAltitude", "{0}m spawn altitude"), delegate(CustomBattleBlueprint blueprint, float f)
                    {
                        blueprint.SpawnAltitude = f;
                    }, new ToolTip(_locFile.Get("Bar_SpawnAltitude_Tip", "Altitude at which the blueprint spawns"))));
                }
                consoleWindow.Screen.CreateSpace(20);
            }
            ScreenSegmentStandard screenSegmentStandard2 = consoleWindow.Screen.CreateStandardSegment();
            // Opens the same blueprint file browser as the right click. A confirmed pick adds a
            // new blueprint to this team and selects it.
            screenSegmentStandard2.AddInterpretter<SubjectiveButton<CustomBattleSetupTeam>>(SubjectiveButton<CustomBattleSetupTeam>.Quick(_team, _locFile.Get("Button_AddBlueprintToTeam", "Add blueprint to team"), new ToolTip(_locFile.Get("Button_AddBlueprintToTeam_Tip", "open blueprint selection thingy")), delegate (CustomBattleSetupTeam a)
            {
                if(_team != null)
                {
                    GuiPopUp.Instance.Add(new PopupTreeView(_locFile.Get("Popup_SelectBlueprint", "Select Blueprint"), FtdGuiUtils.GetFileBrowserFor(GameFolders.GetCombinedBlueprintFolder(false)), delegate (string s, bool b)
                    {
                        if(b)
                            AddBlueprint(s);
                    }));
                }
            }));
            // Four columns by two rows. Each row is a slider followed by set-default,
            // apply-to-team and apply-to-all, so the order of the calls below decides the column
            // each control lands in.
            consoleWindow.Screen.CreateHeader(_locFile.Get("Header_ApplyToAll", "Default settings and apply to all"), new ToolTip(_locFile.Get("Header_ApplyToAll_Tip", "Set the spawn angle and altitude of newly added blueprints or apply to all")), InsertPosition.ExistingElementAggregate);
            ScreenSegmentTable defaultsTable = consoleWindow.Screen.CreateTableSegment(4, 2);
            defaultsTable.SqueezeTable = false;
            // Bound to the settings object, but the getter and setter use the staged
            // `_angleDefault` field, so dragging leaves the settings untouched.
            defaultsTable.AddInterpretter<SubjectiveFloatClampedWithBarFromMiddle<CustomBattleSettings>>(SubjectiveFloatClampedWithBarFromMiddle<CustomBattleSettings>.Quick(_focus, -180f, 180f, 0.1f, 0f, M.m((CustomBattleSettings settings) => _angleDefault), _locFile.Get("Bar_SpawnAngle", "{0}° spawn angle"), delegate(CustomBattleSettings settings, float f)
            {
                _angleDefault = f;
            }, new ToolTip(_locFile.Get("Bar_SpawnAngle_Tip2", "Select the spawn angle to apply to all blueprints or set as default"))));
            // Copies the staged angle into the settings default. Blueprints already in a team keep
            // their current angle.
            AddSetDefault(defaultsTable, delegate
            {
                _focus.BlueprintSpawnAngleDefault = _angleDefault;
            });
            // Writes the staged angle into every blueprint of this team only.
            AddApplyToTeam(defaultsTable, delegate (CustomBattleBlueprint bp)
            {
                bp.SpawnAngle = _angleDefault;
            });
            // Writes the staged angle into every blueprint of every team in the settings.
            AddApplyToAll(defaultsTable, delegate (CustomBattleBlueprint bp)
            {
                bp.SpawnAngle = _angleDefault;
            });
            // The second row repeats the same pattern for altitude, using `_altitudeDefault` in
            // place of the angle.
            defaultsTable.AddInterpretter<SubjectiveFloatClampedWithBarFromMiddle<CustomBattleSettings>>(SubjectiveFloatClampedWithBarFromMiddle<CustomBattleSettings>.Quick(_focus, -5000f, 5000f, 0.1f, 0f, M.m((CustomBattleSettings settings) => _altitudeDefault), _locFile.Get("Bar_SpawnAltitude", "{0}m spawn altitude"), delegate(CustomBattleSettings settings, float f)
            {
                _altitudeDefault = f;
            }, new ToolTip(_locFile.Get("Bar_SpawnAltitude_Tip2", "Select the spawn altitude to apply to all blueprints or set as default"))));
            AddSetDefault(defaultsTable, delegate
            {
                _focus.BlueprintSpawnAltitudeDefault = _altitudeDefault;
            });
            AddApplyToTeam(defaultsTable, delegate (CustomBattleBlueprint bp)
            {
                bp.SpawnAltitude = _altitudeDefault;
            });
            AddApplyToAll(defaultsTable, delegate (CustomBattleBlueprint bp)
            {
                bp.SpawnAltitude = _altitudeDefault;
            });
            // Labels are looked up by fleet colour index. Index 0 is main and index 3 is detail,
            // so each colour slot must have a name here.
            string[] colorNames = new string[]
            {
                _locFile.Get("String_Main", "main"),
                _locFile.Get("String_Secondary", "secondary"),
                _locFile.Get("String_Trim", "trim"),
                _locFile.Get("String_Detail", "detail")
            };
            consoleWindow.Screen.CreateHeader(_locFile.Get("Header_FleetColors", "Fleet colors"), new ToolTip(_locFile.Get("Header_FleetColors_Tip", "Select the fleet colors for this team")), InsertPosition.ExistingElementAggregate);
            // One column per fleet colour, so all colour buttons share a single row.
            ScreenSegmentTable fleetColorTable = consoleWindow.Screen.CreateTableSegment(_team.FleetColors.Length);
            fleetColorTable.SqueezeTable = true;
            fleetColorTable.BackgroundStyleWhereApplicable = global::SeltaVel.Ui.Consoles.Styles.ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackground.Style;
            for(int i = 0; i < _team.FleetColors.Length; i++)
            {
                ScreenSegmentTable colorButtonTable = fleetColorTable;
                // The button's subject is the slot index, so every callback below works on its own
                // colour. Both colour callbacks given to the popup write the picked colour into
                // that same slot.
                SubjectiveButton<int> subjective = new SubjectiveButton<int>(i, M.m((int I) => string.Format("  {0}  ", colorNames[I])), M.m<int>(new ToolTip(_locFile.Get("Button_Color_Tip", "Change this fleet color"))), null, delegate (int I)
                {
                    GuiPopUp instance = GuiPopUp.Instance;
                    PopupColor popupColor = new PopupColor(_locFile.Format("Popup_FleetColor", "Pick a color for the {0} fleet color", colorNames[I]), _team.FleetColors[I], delegate (Color c)
                    {
                        _team.FleetColors[I] = c;
                    }, delegate (Color c)
                    {
                        _team.FleetColors[I] = c;
                    }, true, null);
                    popupColor.DarkenBackground = false;
                    instance.Add(popupColor);
                }, new string[0]);
                // The button face reads the current colour from the team each time, so a new pick
                // shows up without rebuilding the window.
                subjective.Color = M.m((int I) => _team.FleetColors[I]);
                subjective.Style = M.m<int>(global::SeltaVel.Ui.Consoles.Styles.ConsoleStyles.Instance.Styles.Display.ColorDisplayer);
                colorButtonTable.AddInterpretter<SubjectiveButton<int>>(subjective);
            }
            // Four preset buttons per row, one for each known faction.
            ScreenSegmentTable factionPresetTable = consoleWindow.Screen.CreateTableSegment(4, FactionSpecifications.i.FactionCount);
            foreach(FactionSpecificationFaction f in FactionSpecifications.i.Factions)
            {
                factionPresetTable.AddInterpretter<SubjectiveButton<FactionSpecificationFaction>>(SubjectiveButton<FactionSpecificationFaction>.Quick(f, f.Name, new ToolTip(_locFile.Format("Button_FleetColorsOf_Tip", "Use the fleet colors of {0}", f.Name)), delegate (FactionSpecificationFaction faction)
                {
                    // Copies element by element over the team's colour count, so the faction must
                    // have at least that many fleet colours.
                    for(int i = 0; i < _team.FleetColors.Length; i++)
                    {
                        _team.FleetColors[i] = faction.FleetColors[i];
                    }
                }));
            }
            // Per-team material is offered only when materials are not symmetric. The range is 0
            // to 1,000,000 in steps of 1.
            if(_focus.SymmetricMaterial == false)
            {
                consoleWindow.Screen.CreateHeader(_locFile.Get("Header_Resources", "Resources"), new ToolTip(_locFile.Get("Header_Resources_Tip", "Set the amount of resources available to this team")), InsertPosition.ExistingElementAggregate);
                consoleWindow.Screen.CreateStandardSegment().AddInterpretter<SubjectiveFloatClampedWithBar<CustomBattleSetupTeam>>(SubjectiveFloatClampedWithBar<CustomBattleSetupTeam>.Quick(_team, 0f, 1000000f, 1f, M.m((CustomBattleSetupTeam t) => t.StartingMaterial), _locFile.Get("Bar_ThisTeamStarts", "This team starts with {0} material"), delegate(CustomBattleSetupTeam t, float f)
                {
                    t.StartingMaterial = f;
                }, new ToolTip(_locFile.Get("Bar_ThisTeamStarts_Tip", "Set the amount of resources given to this team at the start of the battle"))));
            }
            return consoleWindow;
        }

        /// <summary>
        /// Adds a "Set as default" button whose callback ignores its settings argument and just
        /// runs the given action.
        /// </summary>
        private void AddSetDefault(ScreenSegmentTable table, System.Action action)
        {
            table.AddInterpretter<SubjectiveButton<CustomBattleSettings>>(SubjectiveButton<CustomBattleSettings>.Quick(_focus, _locFile.Get("Button_SetAsDefault", "Set as default"), new ToolTip(_locFile.Get("Button_SetAsDefault_Tip", "Set this value as the default for new blueprints")), settings => action()));
        }

        /// <summary>
        /// The action is applied to each blueprint of this team, in the team's list order, at click
        /// time.
        /// </summary>
        private void AddApplyToTeam(ScreenSegmentTable table, System.Action<CustomBattleBlueprint> action)
        {
            table.AddInterpretter(SubjectiveButton<CustomBattleSettings>.Quick(_focus, _locFile.Get("Button_ApplyToTeam", "Apply to team"), new ToolTip(_locFile.Get("Button_ApplyToTeam_Tip", "Set this value for all blueprints in this team")), settings =>
            {
                foreach (CustomBattleBlueprint item in _team.Blueprints)
                {
                    action(item);
                }
            }));
        }

        /// <summary>
        /// The action is applied to each blueprint of each team listed in the settings, including
        /// this one.
        /// </summary>
        private void AddApplyToAll(ScreenSegmentTable table, System.Action<CustomBattleBlueprint> action)
        {
            table.AddInterpretter(SubjectiveButton<CustomBattleSettings>.Quick(_focus, _locFile.Get("Button_ApplyToAll", "Apply to all"), new ToolTip(_locFile.Get("Button_ApplyToAll_Tip", "Set this value for all blueprints in all teams")), delegate
            {
                foreach (CustomBattleSetupTeam team in _focus.Teams)
                {
                    foreach (CustomBattleBlueprint item in team.Blueprints)
                    {
                        action(item);
                    }
                }
            }));
        }
    }
}
