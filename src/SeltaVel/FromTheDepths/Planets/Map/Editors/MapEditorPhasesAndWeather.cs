/*
 * Provides the map editor's two-tab panel for a planet's day-night phases and its weather systems,
 * and edits the shared WorldSpecification.i phase and weather lists in place. On the phases tab,
 * the user picks or adds phases, edits each one's timestamp, intensities and colours, and views a
 * graph of the day built from curves over those phases. GUI callbacks never draw the graph
 * themselves. They set _phaseDirty, the next RegularUpdateEntry rebuilds the plot, and Gui_Phases
 * renders it through the same Plotter. On the weather tab, the user selects or adds a weather
 * system and edits it, and the selected weather is handed to FtdEnvironmentManager on every draw
 * of its editor so changes show at once.
 */
using SeltaVel.Core.Drawing;
using SeltaVel.Effects.MusicManagers;
using SeltaVel.Environments;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ftd.Maps.Editors;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.Ftd.Planets.World.Phases;
using SeltaVel.Ftd.Planets.World.Weather;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Special.PopUps;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Planets.Map.Editors
{
    /// <summary>
    /// Holds only selection, scroll and plot state between GUI passes. Every edit is written
    /// straight into the selected TimeOfDay or WeatherSettings object from WorldSpecification.i,
    /// not into a copy kept here.
    /// </summary>
    public class MapEditorPhasesAndWeather : MapEditorSubGUI
    {
        /// <summary>
        /// Chooses which curves RegularUpdateEntry plots and which legend labels Gui_GraphDisplayer
        /// shows. The two if-chains are matched by value, so a new member needs a branch in both,
        /// or the graph and legend stay empty for it.
        /// </summary>
        public enum GraphDisplay
        {
            Water,
            SunShafts,
            Sun,
            Fog,
            SpeedOfTime
        }

        /// <summary>
        /// Shared by every instance and assigned once by the static constructor, before any
        /// instance can read it. Each call passes a key and a default text.
        /// </summary>
        public static ILocFile _locFile;

        static MapEditorPhasesAndWeather()
        {
            MapEditorPhasesAndWeather._locFile = Loc.GetFile("Maps_MapEditor_PhasesAndWeather");
        }

        /// <summary>
        /// Starts on Phases, so the plot is built from the first update even before anything is
        /// marked dirty.
        /// </summary>
        private PhasesAndWeatherTab Tab = PhasesAndWeatherTab.Phases;
        /// <summary>
        /// Supplies the panel rectangles and styles. Each rectangle goes through Unscale before it
        /// is given to GUILayout or the plotter.
        /// </summary>
        private SO_MapEditorPhasesAndWeather _s = null;
        /// <summary>
        /// Only the name and description text-box styles are used from this object, for both phase
        /// and weather editors.
        /// </summary>
        private SO_MapEditorFactionSetup _ss = null;
        /// <summary>
        /// Filled by RegularUpdateEntry through PLOT and POINTS, and drawn by Gui_Phases through
        /// OnGui. Clear is called before each rebuild so old lines are dropped.
        /// </summary>
        private Plotter _plotter = null;
        /// <summary>
        /// Starts true so the first update builds the plot. Set by every phase edit, selection
        /// change, graph-type change and time-slider move, and cleared only in RegularUpdateEntry.
        /// </summary>
        private bool _phaseDirty = true;

        /// <summary>
        /// Set by the selector list or by clicking a phase's square on the graph. While null, no
        /// phase editor is drawn and no square is enlarged.
        /// </summary>
        private TimeOfDay _selectedPhase = null;
        private Vector2 _phaseEditScrollView = Vector2.zero;

        /// <summary>
        /// Defaults to Sun, so the first plot shows ambient light intensity and colour.
        /// </summary>
        public MapEditorPhasesAndWeather.GraphDisplay _graphDisplay = MapEditorPhasesAndWeather.GraphDisplay.Sun;

        /// <summary>
        /// While non-null, this weather's editor is drawn and the weather is re-applied to the
        /// environment on each draw. The selection toggles off when clicked again.
        /// </summary>
        private WeatherSettings _selectedWeather = null;
        private Vector2 _weatherSelectScroll = Vector2.zero;
        /// <summary>
        /// Separate from _weatherSelectScroll, so the list and the editor keep their own scroll
        /// positions between passes.
        /// </summary>
        private Vector2 _weatherEditScrollView = new Vector2(0.0f, 0.0f);

        /// <summary>
        /// Resolves both scriptable objects and the plotter once per instance, so later GUI code
        /// reads _s, _ss and _plotter without null checks.
        /// </summary>
        public MapEditorPhasesAndWeather()
        {
            _s = LazyLoader.MapEditor_PhasesAndWeather.Get();
            _ss = LazyLoader.MapEditor_FactionSetup.Get();
            _plotter = new Plotter();
        }

        /// <summary>
        /// Left empty. Per-update work is in RegularUpdateEntry and drawing is in GUIEntry.
        /// </summary>
        public override void OnGuiActive()
        {
        }

        /// <summary>
        /// Rebuilds the whole plot from scratch. It re-lays out the plotter, rebuilds the phase
        /// curves, clears old lines, then draws one line set and its phase squares for the chosen
        /// _graphDisplay.
        /// </summary>
        public override void RegularUpdateEntry()
        {
            // Because of the OR, the plot is rebuilt on every update while the phases tab is
            // showing. On the weather tab it is rebuilt only once after something marks it dirty.
            if (Tab == PhasesAndWeatherTab.Phases || _phaseDirty)
            {
                // The (0, 24) pair matches the 0 to 24 hour span that PLOT samples and that the
                // timestamp editor clamps phase ends to. Setting up on every rebuild picks up the
                // current unscaled panel rect.
                _plotter.Setup(_s.R_GraphDisplayerPanel.Unscale(), new Vector2(0f, 24f), new Vector2(0f, 1f));
                // Cleared before plotting, so an edit whose callback runs after this point marks
                // the graph again for the next update instead of being lost.
                _phaseDirty = false;

                // The curves must be rebuilt before PLOT samples them. Otherwise the line would
                // show the phases as they were before the latest edit, while POINTS reads phase
                // fields directly and would show the new values.
                WorldSpecification.i.Phases.BuildCurves();

                // Without this, every update would add another copy of each line and square on top
                // of the previous ones.
                _plotter.Clear();

                if (_graphDisplay == GraphDisplay.Sun)
                {
                    // For Sun, the height is the ambient intensity curve. The colour at each
                    // sample is assembled from the red, green and blue curves with alpha 1. The
                    // line is drawn 3 wide against the default 2, so it stands out from the
                    // squares' outline width.
                    PLOT(t => WorldSpecification.i.Phases.AmbientLightIntensity.Evaluate(t), t => new Color(WorldSpecification.i.Phases.AmbientLightRed.Evaluate(t), WorldSpecification.i.Phases.AmbientLightGreen.Evaluate(t), WorldSpecification.i.Phases.AmbientLightBlue.Evaluate(t), 1f), 3f);

                    // One square per phase sits at that phase's End time, with its stored
                    // intensity and colour, so each phase can be compared with the curve and
                    // clicked.
                    POINTS(t => t.AmbientLightIntensity, t => t.AmbientLightColor);
                }
                else if (_graphDisplay == GraphDisplay.Fog)
                {
                    // Fog has no intensity curve, so the height is the mean of the three horizon
                    // channels. For example, a horizon colour of (0.9, 0.6, 0.3) plots at (0.9 +
                    // 0.6 + 0.3) / 3 = 0.6.
                    PLOT(t => (WorldSpecification.i.Phases.HorizonRed.Evaluate(t) + WorldSpecification.i.Phases.HorizonGreen.Evaluate(t) + WorldSpecification.i.Phases.HorizonBlue.Evaluate(t)) / 3f, t => new Color(WorldSpecification.i.Phases.HorizonRed.Evaluate(t), WorldSpecification.i.Phases.HorizonGreen.Evaluate(t), WorldSpecification.i.Phases.HorizonBlue.Evaluate(t), 1f), 3f);

                    // The same channel mean is computed from each phase's stored HorizonColor, so
                    // the squares use the same scale as the line.
                    POINTS(t => (t.HorizonColor.r + t.HorizonColor.g + t.HorizonColor.b) / 3f, t => t.HorizonColor);
                }
                else if (_graphDisplay == GraphDisplay.SunShafts)
                {
                    // Sun shafts plot the intensity curve as height and the sun shaft colour
                    // curves as colour, drawn the same way as the Sun branch.
                    PLOT(t => WorldSpecification.i.Phases.SunShaftIntensity.Evaluate(t), t => new Color(WorldSpecification.i.Phases.SunShaftRed.Evaluate(t), WorldSpecification.i.Phases.SunShaftGreen.Evaluate(t), WorldSpecification.i.Phases.SunShaftBlue.Evaluate(t), 1f), 3f);

                    POINTS(t => t.SunShaftIntensityFactor, t => t.SunShaftColor);
                }
                else if (_graphDisplay == GraphDisplay.Water)
                {
                    // Water draws two lines. Reflectivity comes first, in plain yellow at the
                    // default width, which matches the yellow legend label. Opacity follows,
                    // coloured by the water colour curves.
                    PLOT(t => WorldSpecification.i.Phases.WaterReflectivity.Evaluate(t), t => Color.yellow);

                    PLOT(t => WorldSpecification.i.Phases.WaterOpacity.Evaluate(t), t => new Color(WorldSpecification.i.Phases.WaterRed.Evaluate(t), WorldSpecification.i.Phases.WaterGreen.Evaluate(t), WorldSpecification.i.Phases.WaterBlue.Evaluate(t), 1f), 3f);

                    // Squares mark only each phase's opacity. Reflectivity has a line but no
                    // clickable points.
                    POINTS(t => t.WaterOpacity, t => t.WaterColor);
                }
                else if (_graphDisplay == GraphDisplay.SpeedOfTime)
                {
                    // Speed of time uses a fixed cyan for both the line and the squares, because
                    // it has no colour curves.
                    PLOT(t => WorldSpecification.i.Phases.SpeedOfTime.Evaluate(t), t => Color.cyan);

                    POINTS(t => t.SpeedOfTime, t => Color.cyan);
                }
            }
        }

        /// <summary>
        /// Samples a curve every half hour from 0 to 24 inclusive and hands the samples to the
        /// plotter as a single line. The 49 entries follow from 24 / 0.5 + 1, so both midnights are
        /// included.
        /// </summary>
        private void PLOT(System.Func<float, float> fnY, System.Func<float, Color> fnColor, float width = 2f)
        {
            // yValues holds the y values, hours the hours, colours the colours and widths the line widths.
            // All four arrays share the same 49-entry index.
            float[] yValues = new float[49], hours = new float[49];
            Color[] colours = new Color[49];
            float[] widths = new float[49];

            for (int i = 0; i < 49; i++)
            {
                // For example, i = 0 gives hour 0, i = 1 gives 0.5, i = 47 gives 23.5 and i = 48
                // gives 24.
                hours[i] = 0f + (i * 0.5f);

                yValues[i] = fnY(hours[i]);
                colours[i] = fnColor(hours[i]);
                // Every sample gets the same width, so the line has a uniform thickness.
                widths[i] = width;
            }

            _plotter.Line(hours, yValues, colours, widths);
        }

        /// <summary>
        /// Draws one clickable square per phase at (End, fnY(phase)). All six arrays are sized from
        /// the same phase count and filled by one index. With no phases, they are empty and no
        /// squares are drawn.
        /// </summary>
        private void POINTS(System.Func<TimeOfDay, float> fnY, System.Func<TimeOfDay, Color> fnColor, float width = 2f, float size = 5f)
        {
            float[] yValues = new float[WorldSpecification.i.Phases.Phases.Count], endTimes = new float[WorldSpecification.i.Phases.Phases.Count];
            Color[] colours = new Color[WorldSpecification.i.Phases.Phases.Count];
            float[] widths = new float[WorldSpecification.i.Phases.Phases.Count], sizes = new float[WorldSpecification.i.Phases.Phases.Count];
            System.Action[] clickActions = new System.Action[WorldSpecification.i.Phases.Phases.Count];

            for (int i = 0; i < WorldSpecification.i.Phases.Phases.Count; i++)
            {
                TimeOfDay phase = WorldSpecification.i.Phases.Phases[i];

                endTimes[i] = phase.End;
                yValues[i] = fnY(phase);
                colours[i] = fnColor(phase);
                widths[i] = width;
                // The selected phase is drawn at double size, so the default 5 becomes 10. It
                // matches by reference to _selectedPhase.
                sizes[i] = _selectedPhase == phase ? size * 2 : size;
                // phase is declared inside the loop body, so each lambda captures its own phase
                // rather than the shared index. A click selects that phase and marks the plot
                // dirty, so its enlarged square appears on the next rebuild.
                clickActions[i] = () => { _selectedPhase = phase; _phaseDirty = true; };
            }

            _plotter.Squares(endTimes, yValues, colours, widths, sizes, clickActions);
        }

        /// <summary>
        /// Draws the tab strip on every pass, then only the active tab's panels. The weather tab
        /// draws no graph and never calls the plotter.
        /// </summary>
        public override void GUIEntry()
        {
            this.Gui_DisplayChoice();

            switch (this.Tab)
            {
                case PhasesAndWeatherTab.Phases:
                    this.Gui_Phases();
                    break;

                case PhasesAndWeatherTab.Weather:
                    this.Gui_Weather();
                    break;
            }
        }

        /// <summary>
        /// Passes the notification on to the plotter. Selections, scroll positions and the dirty
        /// flag stay as they are.
        /// </summary>
        public override void NotInUse()
        {
            _plotter.NotInUse();
        }

        /// <summary>
        /// The buttons switch Tab through lambdas. Switching to Phases needs no dirty flag, because
        /// RegularUpdateEntry rebuilds on every update while that tab is showing.
        /// </summary>
        private void Gui_DisplayChoice()
        {
            GUILayout.BeginArea(_s.R_ModeSelectPanel.Unscale(), SO.STYLE_TabSelector);
            
                GuiCommon.SubTabButton(_locFile.Get("Button_Weather", "Weather", true), this.Tab == PhasesAndWeatherTab.Weather, () => this.Tab = PhasesAndWeatherTab.Weather, new ToolTip(_locFile.Get("Button_Weather_Tip", "Modify the weather systems of the planet. Go to the areas tab to subscribe the areas of the planet to the different weather systems", true), 200f));

                GuiCommon.SubTabButton(_locFile.Get("Button_Phases", "Phases", true), this.Tab == PhasesAndWeatherTab.Phases, () => this.Tab = PhasesAndWeatherTab.Phases, new ToolTip(_locFile.Get("Button_Phases_Tip", "Modify the day night cycle of the planet.", true), 200f));

            GUILayout.EndArea();
        }

        /// <summary>
        /// The phase editor is drawn only while a phase is selected. The plotter's OnGui runs last
        /// in this pass, after the selector, editor and graph panels.
        /// </summary>
        private void Gui_Phases()
        {
            Gui_PhaseSelector();

            if (_selectedPhase != null)
            {
                Gui_PhaseEditor();
            }

            this.Gui_GraphDisplayer();
            this.Gui_GraphSettingsPanel();

            _plotter.OnGui();
        }

        /// <summary>
        /// Lists the phases in list order. Clicking the already selected phase clears the
        /// selection, and clicking another phase selects it. Either way the plot is marked dirty,
        /// so the enlarged square follows the selection.
        /// </summary>
        private void Gui_PhaseSelector()
        {
            GUILayout.BeginArea(_s.R_PhaseSelectPanel.Unscale(), _locFile.Get("Area_PhaseSelect", "Phase select", true), SO.STYLE_Panel);

            foreach (TimeOfDay phase in WorldSpecification.i.Phases.Phases)
            {
                bool selected = phase == _selectedPhase;

                if (MapEditorGuiCommon.ObjectForSelection(phase.Name, new ToolTip(phase.Description, 200f), selected, false, false))
                {
                    _selectedPhase = selected ? null : phase;
                    _phaseDirty = true;
                }
            }

            GUILayout.EndArea();
        }

        /// <summary>
        /// Called only with _selectedPhase non-null. Every control writes directly into that
        /// TimeOfDay object inside WorldSpecification.i.Phases.Phases.
        /// </summary>
        private void Gui_PhaseEditor()
        {
            GUILayout.BeginArea(_s.R_PhaseEditPanel.Unscale(), _locFile.Get("Area_PhaseEditor", "Phase editor", true), SO.STYLE_Panel);

            _phaseEditScrollView = GUILayout.BeginScrollView(_phaseEditScrollView);

            // GUILayout.TextField returns the current text each pass, so assigning it back stores
            // keystrokes as they are typed.
            _selectedPhase.Name = (GUILayout.TextField(_selectedPhase.Name, _ss.STYLE_NameBox));
            _selectedPhase.Description = (GUILayout.TextField(_selectedPhase.Description, _ss.STYLE_DescriptionBox));

            // The timestamp steps by half an hour per click. The clamp keeps it within 0 to 24, so
            // 24.3 becomes 24 and -0.2 becomes 0. The setter marks the plot dirty because End sets
            // a phase's square position and the curve shape.
            MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_PhaseTimestamp", "Phase Timestamp", true), _selectedPhase.End, 1, t => t - 0.5f, t => t + 0.5f, s => s.ReturnIfSuccess(0f), t => Mathf.Clamp(t, 0f, 24f), t => { _selectedPhase.End = t; _phaseDirty = true; }, new ToolTip(_locFile.Get("Option_PhaseTimestamp_Tip", "This is the time stamp for this phase. 0 and 24 are midnight, with 12 being noon.", true), 200f), false);
                
            // Like every editor after it, this passes a current value, a down step and an up step,
            // a value for ReturnIfSuccess on the typed text, a clamp, and a setter that also marks
            // the plot dirty. Sunshaft intensity is kept within 0 to 10.
            MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_SunshaftIntensity", "Sunshaft intensity", true), _selectedPhase.SunShaftIntensityFactor, 1, t => t - 0.1f, t => t + 0.1f, s => s.ReturnIfSuccess(1f), t => Mathf.Clamp(t, 0f, 10f), t => { _selectedPhase.SunShaftIntensityFactor = t; _phaseDirty = true; }, new ToolTip(_locFile.Get("Option_SunshaftIntensity_Tip", "The intensity of the sunshafts.", true), 200f), false);
            MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_AmbientLightIntensity", "Ambient light intensity", true), _selectedPhase.AmbientLightIntensity, 2, t => t - 0.1f, t => t + 0.1f, s => s.ReturnIfSuccess(1f), t => Mathf.Clamp(t, 0f, 10f), t => { _selectedPhase.AmbientLightIntensity = t; _phaseDirty = true; }, new ToolTip(_locFile.Get("Option_AmbientLightIntensity_Tip", "The intensity of the sunlight. Essentially this is controls the brightness.", true), 200f), false);
            // Cloud brightness is clamped to 0 to 1, unlike the two intensities above, which allow
            // up to 10.
            MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_CloudBrightnessFactor", "Cloud brightness factor", true), _selectedPhase.CloudBrightnessFactor, 1, t => t - 0.1f, t => t + 0.1f, s => s.ReturnIfSuccess(1f), t => Mathf.Clamp(t, 0f, 1f), t => { _selectedPhase.CloudBrightnessFactor = t; _phaseDirty = true; }, new ToolTip(_locFile.Get("Option_CloudBrightnessFactor_Tip", "The cloud brightness. White clouds at night look a little odd so make this low (or 0) at night.", true), 200f), false);
            MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_WaterOpacity", "Water opacity", true), _selectedPhase.WaterOpacity, 2, t => t - 0.1f, t => t + 0.1f, s => s.ReturnIfSuccess(1f), t => Mathf.Clamp(t, 0f, 1f), t => { _selectedPhase.WaterOpacity = t; _phaseDirty = true; }, new ToolTip(_locFile.Get("Option_WaterOpacity_Tip", "The opacity of the water. 0 means transparent and 1 means opaque.", true), 200f), false);
            MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_WaterReflectivity", "Water reflectivity", true), _selectedPhase.WaterReflectivity, 2, t => t - 0.1f, t => t + 0.1f, s => s.ReturnIfSuccess(1f), t => Mathf.Clamp(t, 0f, 1f), t => { _selectedPhase.WaterReflectivity = t; _phaseDirty = true; }, new ToolTip(_locFile.Get("Option_WaterReflectivity_Tip", "The strength of the cubemap reflection on the water. 0 means no cubemap reflection and 1 means full cubemap reflection.", true), 200f), false);
            // Speed of time is clamped to 0 to 10 and plotted by the SpeedOfTime graph, so this
            // setter also needs the dirty flag.
            MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_SpeedOfTime", "Speed of time", true), _selectedPhase.SpeedOfTime, 2, t => t - 0.1f, t => t + 0.1f, s => s.ReturnIfSuccess(1f), t => Mathf.Clamp(t, 0f, 10f), t => { _selectedPhase.SpeedOfTime = t; _phaseDirty = true; }, new ToolTip(_locFile.Get("Option_SpeedOfTime_Tip", "Increasing the speed of time in your night phases allows the night to pass quicker.", true), 200f), false);

            // Each colour button opens a popup. The phase colour changes only when the popup's
            // callback runs, and that callback also marks the plot dirty so the coloured line is
            // rebuilt.
            if (MapEditorGuiCommon.ColorEditButton(_locFile.Get("Button_FogColor", "Horizon and fog color", true), new ToolTip(_locFile.Get("Button_FogColor_Tip", "Horizon and fog color. Also affected by weather.", true), 200f), _selectedPhase.HorizonColor))
                GuiPopUp.Instance.Add(new PopupColor(_locFile.Format("Popup_FogColor", "Horizon and fog color for {0}", _selectedPhase.Name), _selectedPhase.HorizonColor, c => { _selectedPhase.HorizonColor = c; _phaseDirty = true; }));

            if (MapEditorGuiCommon.ColorEditButton(_locFile.Get("Button_SunshaftColor", "Sunshaft color", true), new ToolTip(_locFile.Get("Button_SunshaftColor_Tip", "Color of the sunshafts. Orange at dawn and dusk perhaps?", true), 200f), _selectedPhase.SunShaftColor))
                GuiPopUp.Instance.Add(new PopupColor(_locFile.Format("Popup_SunshaftColor", "Sunshaft color for {0}", _selectedPhase.Name), _selectedPhase.SunShaftColor, c => { _selectedPhase.SunShaftColor = c; _phaseDirty = true; }));

            if (MapEditorGuiCommon.ColorEditButton(_locFile.Get("Button_WaterColor", "Water color", true), new ToolTip(_locFile.Get("Button_WaterColor_Tip", "Color of the water. Black at night?", true), 200f), _selectedPhase.WaterColor))
                GuiPopUp.Instance.Add(new PopupColor(_locFile.Format("Popup_WaterColor", "Water color for {0}", _selectedPhase.Name), _selectedPhase.WaterColor, c => { _selectedPhase.WaterColor = c; _phaseDirty = true; }));

            if (MapEditorGuiCommon.ColorEditButton(_locFile.Get("Button_AmbientLightColor", "Ambient light color", true), new ToolTip(_locFile.Get("Button_AmbientLightColor_Tip", "Color of the ambient sunlight. Probably best left white but maybe orange at dawn and dusk?", true), 200f), _selectedPhase.AmbientLightColor))
                GuiPopUp.Instance.Add(new PopupColor(_locFile.Format("Popup_AmbientLightColor", "Ambient light color for {0}", _selectedPhase.Name), _selectedPhase.AmbientLightColor, c => { _selectedPhase.AmbientLightColor = c; _phaseDirty = true; }));

            // Delete removes the phase and clears the selection at once. It is the last control in
            // the scroll view, so the remaining calls in this method only close the layout and
            // never read _selectedPhase.
            if (MapEditorGuiCommon.DeleteButton(_locFile.Get("Button_DeleteThisPhase", "Delete this phase", true), new ToolTip(_locFile.Get("Button_DeleteThisPhase_Tip", "Permanently delete this phase", true), 200f)))
            {
                WorldSpecification.i.Phases.Phases.Remove(_selectedPhase);
                _phaseDirty = true;
                _selectedPhase = null;
            }

            GUILayout.EndScrollView();

            GUILayout.EndArea();
        }

        /// <summary>
        /// Draws the graph's frame. The type selector and legend are nested areas whose rects are
        /// relative to the outer graph panel. Each BeginArea is closed in reverse order, and the
        /// last EndArea closes the outer panel.
        /// </summary>
        private void Gui_GraphDisplayer()
        {
            GUILayout.BeginArea(_s.R_GraphDisplayerPanel.Unscale(), _locFile.Get("Area_DayNightCycle", "Day Night Cycle", true), _s.STYLE_GraphPanel);

            GUILayout.BeginArea(_s.R_GraphTypePanel.Unscale(), _locFile.Get("Area_SelectDisplay", "Select Display", true), SO.STYLE_Panel);

                GUILayout.BeginVertical();

                    // Each type button sets _graphDisplay and marks the plot dirty. This also
                    // covers a graph-type change shown while the weather tab is active.
                    GuiCommon.SubTabButton(_locFile.Get("Button_Water", "Water", true), _graphDisplay == GraphDisplay.Water, () => { _graphDisplay = GraphDisplay.Water; _phaseDirty = true; }, new ToolTip(_locFile.Get("Button_Water_Tip", "View the water color, reflectivity and opacity over the course of the day.", true), 200f));
                    GuiCommon.SubTabButton(_locFile.Get("Button_SunShafts", "Sun Shafts", true), this._graphDisplay == GraphDisplay.SunShafts, () => { _graphDisplay = GraphDisplay.SunShafts; _phaseDirty = true; }, new ToolTip(_locFile.Get("Button_SunShafts_Tip", "View the sun shaft intensity and color over the course of the day", true), 200f));
                    GuiCommon.SubTabButton(_locFile.Get("Button_Sun", "Sun", true), this._graphDisplay == GraphDisplay.Sun, () => { _graphDisplay = GraphDisplay.Sun; _phaseDirty = true; }, new ToolTip(_locFile.Get("Button_Sun_Tip", "View the sun intensity and color over the course of the day", true), 200f));
                    GuiCommon.SubTabButton(_locFile.Get("Button_Fog", "Fog", true), this._graphDisplay == GraphDisplay.Fog, () => { _graphDisplay = GraphDisplay.Fog; _phaseDirty = true; }, new ToolTip(_locFile.Get("Button_Fog_Tip", "View the horizon color and fog colour over the course of the day", true), 200f));
                    GuiCommon.SubTabButton(_locFile.Get("Button_SpeedOfTime", "Speed of time", true), this._graphDisplay == GraphDisplay.SpeedOfTime, () => { _graphDisplay = GraphDisplay.SpeedOfTime; _phaseDirty = true; }, new ToolTip(_locFile.Get("Button_SpeedOfTime_Tip", "View the speed of time", true), 200f));

                GUILayout.EndVertical();

            GUILayout.EndArea();

            GUILayout.BeginArea(_s.R_GraphLegend.Unscale(), _locFile.Get("Area_Legend", "Legend", true), SO.STYLE_Panel);

                GUILayout.BeginVertical();

                // This chain mirrors the plotting chain in RegularUpdateEntry, giving one label
                // per line drawn.
                if (_graphDisplay == GraphDisplay.Fog)
                {
                    GUILayout.Label(_locFile.Get("Label_FogColor", "Horizon and fog color", true), _s.STYLE_Legend);
                }
                else if (_graphDisplay == GraphDisplay.Sun)
                {
                    GUILayout.Label(_locFile.Get("Label_AmbientLightIntensity", "Ambient light intensity and color", true), _s.STYLE_Legend);
                }
                else if (_graphDisplay == GraphDisplay.SunShafts)
                {
                    GUILayout.Label(_locFile.Get("Label_SunshaftIntensity", "Sunshaft intensity and color", true), _s.STYLE_Legend);
                }
                else if (_graphDisplay == GraphDisplay.Water)
                {
                    GUILayout.Label(_locFile.Get("Label_WaterColor", "Water color and opacity", true), _s.STYLE_Legend);
                    // The rich-text yellow label pairs with the Color.yellow reflectivity line,
                    // and the first label describes the opacity line.
                    GUILayout.Label(_locFile.Get("Label_WaterReflectivity", "<color=yellow>Water reflectivity</color>", true), _s.STYLE_Legend);
                }
                else if (_graphDisplay == GraphDisplay.SpeedOfTime)
                {
                    GUILayout.Label(_locFile.Get("Label_SpeedOfTime", "Speed of time", true), _s.STYLE_Legend);
                }

                GUILayout.EndVertical();

            GUILayout.EndArea();

            GUILayout.EndArea();
        }

        /// <summary>
        /// Holds the time-of-day slider, the add-phase button and swatches for the curves at the
        /// current time.
        /// </summary>
        private void Gui_GraphSettingsPanel()
        {
            GUILayout.BeginArea(_s.R_GraphSettingsPanel.Unscale(), _locFile.Get("Area_DayNightCycleViewer", "Day Night Cycle Viewer", true), SO.STYLE_Panel);

            // GUI.HorizontalSlider is placed by its Rect, not by layout: 20 down inside the area,
            // the full panel width, 30 high. The range is 0 to 24 hours.
            float value = GUI.HorizontalSlider(new Rect(0f, 20, _s.R_GraphSettingsPanel.Unscale().width, 30f), FtdEnvironmentManager.Instance.TimeOfDay, 0f, 24f);

            // The time is written only when the slider value differs, so the environment's time is
            // not overwritten on every GUI pass. A move marks the plot dirty.
            if (value != FtdEnvironmentManager.Instance.TimeOfDay)
            {
                FtdEnvironmentManager.Instance.TimeOfDay = value;
                _phaseDirty = true;
            }

            // Reserves room for the absolutely placed slider, so the layout controls below start
            // under it instead of overlapping it.
            GUILayout.Space(30f);

            if (MapEditorGuiCommon.NewButton(_locFile.Get("Button_NewPhase", "Add a new phase at this time", true), new ToolTip(_locFile.Get("Button_NewPhase_Tip", "Add an additional phase in at this point in time", true), 200f)))
            {
                // AddNew creates the phase at the slider's current time, and the returned phase
                // becomes the selection, so its editor opens on the next pass.
                _selectedPhase = WorldSpecification.i.Phases.AddNew(FtdEnvironmentManager.Instance.TimeOfDay);
                _phaseDirty = true;
            }

            GUILayout.BeginHorizontal();
                // The return values are discarded, so these four swatches only display the colours
                // that the phase curves give at the current time. Clicking them opens no popup.
                MapEditorGuiCommon.ColorEditButton(_locFile.Get("Button_WaterColor2", "Water Color", true), new ToolTip(_locFile.Get("Button_WaterColor2_Tip", "The color of the water at this time", true), 200f), WorldSpecification.i.Phases.GetWaterColor(FtdEnvironmentManager.Instance.TimeOfDay));
                MapEditorGuiCommon.ColorEditButton(_locFile.Get("Button_SunShaft", "Sun Shaft", true), new ToolTip(_locFile.Get("Button_SunShaft_Tip", "The color of the sunshafts at this time", true), 200f), WorldSpecification.i.Phases.GetSunShaftColor(FtdEnvironmentManager.Instance.TimeOfDay));
                MapEditorGuiCommon.ColorEditButton(_locFile.Get("Button_Horizon/Fog", "Horizon / Fog", true), new ToolTip(_locFile.Get("Button_Horizon/Fog_Tip", "The color of the horizon and fog at this time", true), 200f), WorldSpecification.i.Phases.GetHorizonColor(FtdEnvironmentManager.Instance.TimeOfDay));
                MapEditorGuiCommon.ColorEditButton(_locFile.Get("Button_AmbientLight", "Ambient Light", true), new ToolTip(_locFile.Get("Button_AmbientLight_Tip", "The color of the ambient light at this time", true), 200f), WorldSpecification.i.Phases.GetAmbientLightColor(FtdEnvironmentManager.Instance.TimeOfDay));
            GUILayout.EndHorizontal();

            GUILayout.EndArea();
        }

        /// <summary>
        /// Draws the selection list every pass. The editor draws itself only while a weather is
        /// selected.
        /// </summary>
        private void Gui_Weather()
        {
            this.Gui_WeatherSelection();
            this.Gui_WeatherEdit();
        }

        /// <summary>
        /// Lists all weathers with the same toggle behaviour as the phase selector. No plot flag is
        /// set, because the graph shows only phases.
        /// </summary>
        private void Gui_WeatherSelection()
        {
            GUILayout.BeginArea(_s.R_WeatherSelectPanel.Unscale(), _locFile.Get("Area_WeatherSelection", "Weather Selection", true), SO.STYLE_Panel);
                this._weatherSelectScroll = GUILayout.BeginScrollView(this._weatherSelectScroll);

                    foreach (WeatherSettings weather in WorldSpecification.i.Weather.Weathers)
                    {
                        bool selected = weather == _selectedWeather;

                    if (MapEditorGuiCommon.ObjectForSelection(weather.Name, new ToolTip(weather.Description, 200f), selected, false, false))
                    {
                        _selectedWeather = selected ? null : weather;
                    }
                }

                // A new default WeatherSettings is added and selected right away, so its editor
                // appears on the next pass.
                if (MapEditorGuiCommon.NewButton(_locFile.Get("Button_NewWeatherSystem", "Add a new weather system", true), new ToolTip(_locFile.Get("Button_NewWeatherSystem_Tip", "Click here to add a new weather system", true), 200f)))
                    this._selectedWeather = WorldSpecification.i.Weather.AddNew(new WeatherSettings());

                GUILayout.EndScrollView();
            GUILayout.EndArea();
        }

        /// <summary>
        /// Returns early with no selection, so no editor area is drawn and no weather is applied.
        /// </summary>
        private void Gui_WeatherEdit()
        {
            if (this._selectedWeather == null)
                return;

            // The title's 60 seconds matches the ForceTime value set at the end of this method.
            GUILayout.BeginArea(_s.R_WeatherEditPanel.Unscale(), _locFile.Get("area_WeatherSystemEditor", "Weather System Editor (Weather automatically applied for 60 seconds)", true), SO.STYLE_Panel);

                this._weatherEditScrollView = GUILayout.BeginScrollView(this._weatherEditScrollView);

                    this._selectedWeather.Name = GUILayout.TextField(this._selectedWeather.Name, _ss.STYLE_NameBox);
                    this._selectedWeather.Description = GUILayout.TextField(this._selectedWeather.Description, _ss.STYLE_DescriptionBox);

                    // The badness metric steps by 0.05, and Clamp01 keeps it within 0 to 1. These
                    // weather setters leave _phaseDirty alone, because weather values are not
                    // plotted.
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_WeatherQualityMetric", "Weather Quality Metric",true), this._selectedWeather.BadnessMetric, 2, t => t - 0.05f, t => t + 0.05f, s => s.ReturnIfSuccess(0.0f), t => Mathf.Clamp01(t), t => this._selectedWeather.BadnessMetric = t, new ToolTip(_locFile.Get("Option_WeatherQualityMetric_Tip", "The badness metric is used when the weather quality is set in the options menu using the weather slider. This allows you to try out all of your different weathers without travelling to all the areas they are used in.", true), 200f), false);

                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_AmbientLightIntensityFactor", "Ambient Light Intensity Factor",true), this._selectedWeather.AmbientLightIntensity, 2, t => t - 0.1f, t => t + 0.1f, s => s.ReturnIfSuccess(1f), t => Mathf.Clamp(t, 0f, 10f), t => this._selectedWeather.AmbientLightIntensity = t, new ToolTip(_locFile.Get("Option_AmbientLightIntensityFactor_Tip", "The ambient light intensity factor can be varied between 0 (complete darkness) and +10 (a scorcing desert)", true), 200f), false);
                    // Cloud cover spans -5 to 5. Storm cloud cover below uses its own band of -3.5
                    // to -1, so stepping down from -3.5 stays at -3.5.
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_CloudCover", "Cloud Cover",true), this._selectedWeather.CloudCover, 2, t => t - 0.1f, t => t + 0.1f, s => s.ReturnIfSuccess(0f), t => Mathf.Clamp(t, -5f, 5f), t => this._selectedWeather.CloudCover = t, new ToolTip(_locFile.Get("Option_CloudCover_Tip", "The cloud cover can be varied between -5 (low) and +5 (high)", true), 200f), false);
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_StormCloudCover", "Storm Cloud Cover",true), this._selectedWeather.StormCloudCover, 2, t => t - 0.1f, t => t + 0.1f, s => s.ReturnIfSuccess(0f), t => Mathf.Clamp(t, -3.5f, -1f), t => this._selectedWeather.StormCloudCover = t, new ToolTip(_locFile.Get("Option_StormCloudCover_Tip", "The cloud cover of the stormy clouds. Can be varied between -3.5(low) and -1 (high)", true), 200f), false);
                    // Both precipitation levels share the 0 to 2 band, with steps of 0.1.
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_PrecipitationLevelInCloudLayer", "Precipitation level in cloud layer",true), this._selectedWeather.PrecipitationLevel, 2, t => t - 0.1f, t => t + 0.1f, s => s.ReturnIfSuccess(0f), t => Mathf.Clamp(t, 0f, 2f), t => this._selectedWeather.PrecipitationLevel = t, new ToolTip(_locFile.Get("Option_PrecipitationLevelInCloudLayer_Tip", "The lower this value is the darker the standard cloud layer will be. Can be varied between 0(dark) and 2 (light)", true), 200f), false);
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_PrecipitationLevelInStormLayer", "Precipitation level in storm layer",true), this._selectedWeather.PrecipitationLevel_StormLayer, 2, t => t - 0.1f, t => t + 0.1f, s => s.ReturnIfSuccess(0f), t => Mathf.Clamp(t, 0f, 2f), t => this._selectedWeather.PrecipitationLevel_StormLayer = t, new ToolTip(_locFile.Get("Option_PrecipitationLevelInStormLayer_Tip", "The lower this value is the darker the storm cloud layer will be. Can be varied between 0(dark) and 2 (light)", true), 200f), false);

                    // Particle levels step by 10 and are clamped to 0 to 1000. The sound levels
                    // that follow stay within 0 to 1.
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_RainParticleLevel", "Rain particle level", true), this._selectedWeather.RainLevel, 0, t => t - 10f, t => t + 10f, s => s.ReturnIfSuccess(0f), t => Mathf.Clamp(t, 0f, 1000f), t => this._selectedWeather.RainLevel = t, new ToolTip(_locFile.Get("Option_RainParticleLevel_Tip", "Varies the number of rain particles from 0 to 2000.", true), 200f), false);
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_RainSoundFxLevel", "Rain sound fx level",true), this._selectedWeather.RainSoundFxLevel, 2, t => t - 0.1f, t => t + 0.1f, s => s.ReturnIfSuccess(0f), t => Mathf.Clamp(t, 0f, 1f), t => this._selectedWeather.RainSoundFxLevel = t, new ToolTip(_locFile.Get("Option_RainSoundFxLevel_Tip", "Varies the volume of the rain sound effect from 0 to 1.", true), 200f), false);

                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_StormRainParticleLevel", "Storm rain particle level",true), this._selectedWeather.StormLevel, 0, t => t - 10f, t => t + 10f, s => s.ReturnIfSuccess(0f), t => Mathf.Clamp(t, 0f, 1000f), t => this._selectedWeather.StormLevel = t, new ToolTip(_locFile.Get("Option_StormRainParticleLevel_Tip", "Varies the number of storm rain particles from 0 to 2000.", true), 200f), false);
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_StormRainSoundFxLevel", "Storm rain sound fx level",true), this._selectedWeather.StormSoundFxLevel, 2, t => t - 0.1f, t => t + 0.1f, s => s.ReturnIfSuccess(0f), t => Mathf.Clamp(t, 0f, 1f), t => this._selectedWeather.StormSoundFxLevel = t, new ToolTip(_locFile.Get("Option_StormRainSoundFxLevel_Tip", "Varies the volume of the storm rain sound effect from 0 to 1.", true), 200f), false);

                    // The glow variances step by 0.25 within 0 to 10, and view distance steps by
                    // 0.5 within the same range.
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_GlowVariance", "Glow Variance",true), this._selectedWeather.GlowVariance, 2, t => t - 0.25f, t => t + 0.25f, s => s.ReturnIfSuccess(0f), t => Mathf.Clamp(t, 0f, 10f), t => this._selectedWeather.GlowVariance = t, new ToolTip(_locFile.Get("Option_GlowVariance_Tip", "Increasing the glow variance makes clouds shine brightly around their edges. Adjustable between 0 and 10.", true), 200f), false);
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_GlowVarianceStormLayer", "Glow Variance Storm Layer", true), this._selectedWeather.GlowVariance_StormLayer, 2, t => t - 0.25f, t => t + 0.25f, s => s.ReturnIfSuccess(0f), t => Mathf.Clamp(t, 0f, 10f), t => this._selectedWeather.GlowVariance_StormLayer = t, new ToolTip(_locFile.Get("Option_GlowVarianceStormLayer_Tip", "Increasing the glow variance makes clouds shine brightly around their edges. Adjustable between 0 and 10.", true), 200f), false);
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_ViewDistance", "View Distance",true), this._selectedWeather.ViewDistance, 1, t => t - 0.5f, t => t + 0.5f, s => s.ReturnIfSuccess(0f), t => Mathf.Clamp(t, 0f, 10f), t => this._selectedWeather.ViewDistance = t, new ToolTip(_locFile.Get("Option_ViewDistance_Tip", "Changes the distance at which the clouds blend into the horizon. Adjustable between 0 and 10.", true), 200f), false);
                    // Scattering radius steps by 5 within 0 to 90000. The value given to
                    // ReturnIfSuccess here is 45000, the same number the tooltip names.
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_ScatteringRadius", "Scattering radius",true), this._selectedWeather.ScatteringRadius, 0, t => t - 5f, t => t + 5f, s => s.ReturnIfSuccess(45000f), t => Mathf.Clamp(t, 0f, 90000f), t => this._selectedWeather.ScatteringRadius = t, new ToolTip(_locFile.Get("Option_ScatteringRadius_Tip", "Affects the colour of the sky. A value of 45000 is sensible.", true), 200f), false);

                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_SunshaftIntensityModifier", "Sunshaft intensity modifier",true), this._selectedWeather.SunShaftIntensity, 1, t => t - 0.1f, t => t + 0.1f, s => s.ReturnIfSuccess(0f), t => Mathf.Clamp(t, 0f, 10f), t => this._selectedWeather.SunShaftIntensity = t, new ToolTip(_locFile.Get("Option_SunshaftIntensityModifier_Tip", "Change the intensity of the sun shafts that eminate from the sun. You can turn them completely off by setting to 0 or make them up to ten times brighter by setting to 10. Sunshaft intensity also varies with time of day.", true), 200f), false);
                    // Lightning, mist and snow step by 10 and are clamped to 0 to 100.
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_LightningFrequency", "Lightning frequency",true), this._selectedWeather.LightningFrequency, 0, t => t - 10, t => t + 10, s => s.ReturnIfSuccess(0f), t => Mathf.Clamp(t, 0f, 100f), t => this._selectedWeather.LightningFrequency = t, new ToolTip(_locFile.Get("Option_LightningFrequency_Tip", "Change the frequency of thunder and lightning flashes between 0 (off) and 100 (frequent)", true), 200f), false);
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_MistLevel", "Mist level",true), this._selectedWeather.MistLevel, 0, t => t - 10, t => t + 10, s => s.ReturnIfSuccess(0f), t => Mathf.Clamp(t, 0f, 100f), t => this._selectedWeather.MistLevel = t, new ToolTip(_locFile.Get("Option_MistLevel_Tip", "The number of mist particles.", true), 200f), false);
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_SnowLevel", "Snow level",true), this._selectedWeather.SnowLevel, 0, t => t - 10, t => t + 10, s => s.ReturnIfSuccess(0f), t => Mathf.Clamp(t, 0f, 100f), t => this._selectedWeather.SnowLevel = t, new ToolTip(_locFile.Get("Option_SnowLevel_Tip", "The number of snow particles.", true), 200f), false);

                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_WaterReflectionModifier", "Water reflection modifier",true), this._selectedWeather.WaterReflectionModifier, 1, t => t - 0.1f, t => t + 0.1f, s => s.ReturnIfSuccess(1f), t => Mathf.Clamp(t, 0f, 10f), t => this._selectedWeather.WaterReflectionModifier = t, new ToolTip(_locFile.Get("Option_WaterReflectionModifier_Tip", "A modifier for the reflection strength on the water.", true), 200f), false);
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_FogDensity", "Fog density",true), this._selectedWeather.FogDensity, 1, t => t - 0.1f, t => t + 0.1f, s => s.ReturnIfSuccess(1f), t => Mathf.Clamp(t, 0f, 10f), t => this._selectedWeather.FogDensity = t, new ToolTip(_locFile.Get("Option_FogDensity_Tip", "The fog density.", true), 200f), false);
                    // Wave amplitude allows up to 40. Frequency and smoothness stop at 4, and
                    // frequency steps by 0.01.
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_WaveAmplitude", "Wave Amplitude",true), this._selectedWeather.WaveAmplitude, 1, t => t - 0.1f, t => t + 0.1f, s => s.ReturnIfSuccess(1f), t => Mathf.Clamp(t, 0f, 40f), t => this._selectedWeather.WaveAmplitude = t, new ToolTip(_locFile.Get("Option_WaveAmplitude_Tip", "Change the height (amplitude) of the waves between 0 and 40 metres.", true), 200f), false);
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_WaveFrequency", "Wave Frequency",true), this._selectedWeather.WaveFrequency, 2, t => t - 0.01f, t => t + 0.01f, s => s.ReturnIfSuccess(1f), t => Mathf.Clamp(t, 0f, 4f), t => this._selectedWeather.WaveFrequency = t, new ToolTip(_locFile.Get("Option_WaveFrequency_Tip", "Change the frequency of the waves between 0 and 4.", true), 200f), false);
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_WaveWindChop", "Wave Wind Chop",true), this._selectedWeather.WaveChop, 1, t => t - 0.1f, t => t + 0.1f, s => s.ReturnIfSuccess(1f), t => Mathf.Clamp(t, 0f, 10f), t => this._selectedWeather.WaveChop = t, new ToolTip(_locFile.Get("Option_WaveWindChop_Tip", "Change the appearance of wind.", true), 200f), false);
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_WaveSmoothness", "Wave smoothness",true), this._selectedWeather.WaveSmoothness, 1, t => t - 0.1f, t => t + 0.1f, s => s.ReturnIfSuccess(1f), t => Mathf.Clamp(t, 0f, 4f), t => this._selectedWeather.WaveSmoothness = t, new ToolTip(_locFile.Get("Option_WaveSmoothness_Tip", "Higher values show more detail on the waves", true), 200f), false);
                    // The foam threshold steps by 1 within 0 to 1000, and 1000 is passed to
                    // ReturnIfSuccess.
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_FoamThreshold", "Foam threshold",true), this._selectedWeather.DeepFoamThreshold, 1, t => t - 1f, t => t + 1, s => s.ReturnIfSuccess(1000f), t => Mathf.Clamp(t, 0f, 1000f), t => this._selectedWeather.DeepFoamThreshold = t, new ToolTip(_locFile.Get("Option_FoamThreshold_Tip", "Lower the threshold below which foam appears on the waves.", true), 200f), false);
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_WaveSpeed", "Wave Speed",true), this._selectedWeather.WaveSpeed, 1, t => t - 0.1f, t => t + 0.1f, s => s.ReturnIfSuccess(1f), t => Mathf.Clamp(t, 0f, 10f), t => this._selectedWeather.WaveSpeed = t, new ToolTip(_locFile.Get("Option_WaveSpeed_Tip", "Change the speed of the waves.", true), 200f), false);
                    // The lower bound is 0.01 rather than 0, so the clamp never lets the clarity
                    // factor reach zero.
                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_GpuOceanClarityFactor", "GPU Ocean clarity factor",true), this._selectedWeather.ClarityFactor, 1, t => t - 0.1f, t => t + 0.1f, s => s.ReturnIfSuccess(1f), t => Mathf.Clamp(t, 0.01f, 10f), t => this._selectedWeather.ClarityFactor = t, new ToolTip(_locFile.Get("Option_GpuOceanClarityFactor_Tip", "Change the clarity factor. The larger it is the deeper we can see into the ocean.", true), 200f), false);

                    // StringEditor returns the edited text, which is stored as typed. This method
                    // checks no names against the list in the tooltip.
                    this._selectedWeather.CubemapName = MapEditorGuiCommon.StringEditor(_locFile.Get("Input_Cubemap", "Cubemap name",true), this._selectedWeather.CubemapName, new ToolTip(_locFile.Get("Input_Cubemap_Tip", "Name a cubemap. Valid names are Eerie_CM, Universe_CM, Sunny[0->3]_CM.", true), 200f));
                    // The tooltip is built with Format from two shared music help texts, passed as
                    // {0} and {1}.
                    this._selectedWeather.SongHashTag = MapEditorGuiCommon.StringEditor(_locFile.Get("Input_SongHashTag", "Song hashtags name", true), this._selectedWeather.SongHashTag, new ToolTip(_locFile.Format("Input_SongHashTag_Tip", "Provide hashtags for the weather.\n\n{0}\n\n{1}", MusicHashTagHelp.WeatherSongUsage, MusicHashTagHelp.HashTagFieldDescription), 200f));

                    // The weather colour popups write through their callbacks like the phase ones,
                    // but mark nothing dirty. The change reaches the environment through the next
                    // ApplyNewWeather call.
                    if (MapEditorGuiCommon.ColorEditButton(_locFile.Get("Button_Horizon/FogColorModifier", "Horizon / fog color modifier",true), new ToolTip(_locFile.Get("Button_Horizon/FogColorModifier_Tip", "This color is multiplied in with the time of day horizon / fog color to create the color of the horizon / fog that is rendered", true), 200f), this._selectedWeather.FogColorAndHorizonAlpha))
                        GuiPopUp.Instance.Add(new PopupColor(_locFile.Format("Popup_FogColor2", "Horizon and fog color for {0}", this._selectedWeather.Name), this._selectedWeather.FogColorAndHorizonAlpha, c => this._selectedWeather.FogColorAndHorizonAlpha = c));

                    if (MapEditorGuiCommon.ColorEditButton(_locFile.Get("Button_WaterColorModifier", "Water color modifier", true), new ToolTip(_locFile.Get("ThisColorIsMultipliedIn", "This color is multiplied in with the time of day water color to create the color of the water that is rendered", true), 200f), this._selectedWeather.WaterColorModifier))
                        GuiPopUp.Instance.Add(new PopupColor(_locFile.Format("Popup_WaterColorModifier", "Water color modifier for {0}", this._selectedWeather.Name), this._selectedWeather.WaterColorModifier, c => this._selectedWeather.WaterColorModifier = c));

                    if (MapEditorGuiCommon.ColorEditButton(_locFile.Get("Button_DeepOceanColor", "Deep ocean color",true), new ToolTip(_locFile.Get("Button_DeepOceanColor_Tip", "This color is used in deep parts of the ocean. The intensity slider is used for the strength of the effect.", true), 200f), this._selectedWeather.SubsurfaceWaterColorModifier))
                        GuiPopUp.Instance.Add(new PopupColor(_locFile.Format("Popup_DeepOceanColor", "Deep ocean color for {0}", this._selectedWeather.Name), this._selectedWeather.SubsurfaceWaterColorModifier, c => this._selectedWeather.SubsurfaceWaterColorModifier = c));

                    if (MapEditorGuiCommon.ColorEditButton(_locFile.Get("Button_SunshaftColorModifier", "Sunshaft color modifier",true), new ToolTip(_locFile.Get("Button_SunshaftColorModifier_Tip", "This color is multiplied in with the time of day sun shaft color to create the color of the sun shafts that is rendered", true), 200f), this._selectedWeather.SunShaftColor))
                        GuiPopUp.Instance.Add(new PopupColor(_locFile.Format("Popup_SunShaftColorModifier", "Sun shaft color modifier for {0}", this._selectedWeather.Name), this._selectedWeather.SunShaftColor, c => this._selectedWeather.SunShaftColor = c));

                    GUILayout.Space(20f);
                    MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_CpuOcean", "CPU Ocean only", true), new ToolTip(_locFile.Get("Header_CpuOcean_Tip", "Elements that affect the CPU ocean only", true), 200f));

                    // Grouped under the CPU ocean header, with the opacity modifier below it.
                    if (MapEditorGuiCommon.ColorEditButton(_locFile.Get("Button_CpuOceanColor", "CPU ocean color", true), new ToolTip(_locFile.Get("Button_CpuOceanColor_Tip", "This color is used for the CPU ocean.", true), 200f), this._selectedWeather.CpuOceanWaterColorModifier))
                        GuiPopUp.Instance.Add(new PopupColor(_locFile.Format("Popup_CpuOceanColor", "CPU ocean color for {0}", this._selectedWeather.Name), this._selectedWeather.CpuOceanWaterColorModifier, c => this._selectedWeather.CpuOceanWaterColorModifier = c));

                    MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_WaterOpacityModifier", "Water opacity modifier",true), this._selectedWeather.WaterOpacityModifier, 1, t => t - 0.1f, t => t + 0.1f, s => s.ReturnIfSuccess(1f), t => Mathf.Clamp(t, 0f, 10f), t => this._selectedWeather.WaterOpacityModifier = t, new ToolTip(_locFile.Get("Option_WaterOpacityModifier_Tip", "A modifier for the opacity of the water. 0 is completely transparent and large numbers make the water totally opaque. The phase (time of day) also affects the opacity.", true), 200f), false);

                    GUILayout.Space(20f);
                    MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_Options", "Options",true), new ToolTip(_locFile.Get("Header_Options_Tip", "Options below this point",true), 200f));

                    // Delete goes through a confirmation popup. The weather is removed only when
                    // the callback receives true, after which the null selection makes the next
                    // pass return early.
                    if (MapEditorGuiCommon.DeleteButton(_locFile.Get("Button_DeleteWeather", "Delete weather",true), new ToolTip(_locFile.Get("Button_DeleteWeather_Tip", "Permanently delete this weather system",true), 200f)))
                        GuiPopUp.Instance.Add(new PopupConfirmation(_locFile.Format("Popup_Delete", "Delete {0}?",this._selectedWeather.Name), _locFile.Format("Popup_Delete_Desc","Are you sure you want to delete {0}?",this._selectedWeather.Name), b =>
                            {
                                // Answering "No" passes false, and the weather and selection stay
                                // untouched.
                                if (!b)
                                    return;

                                WorldSpecification.i.Weather.Remove(this._selectedWeather);
                                this._selectedWeather = null;
                            }, "Yes", "No"));

              GUILayout.EndScrollView();
            GUILayout.EndArea();

            // Each draw of the editor sets ForceTime back to 60 and applies the weather again.
            // While the editor is open, the weather stays applied with every edit.
            _selectedWeather.ForceTime = 60f;

            FtdEnvironmentManager.Instance.ApplyNewWeather(_selectedWeather);
        }
    }
}
