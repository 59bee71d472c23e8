/*
 * Console tab that shows an engine's stable power and stable power per material, both as current
 * values and as a graph over the relative RPM range. Build adds the maximum RPM slider, the value
 * rows and the graph segment, and that segment must exist before LateUpdateWhenActive runs.
 * LateUpdateWhenActive samples MaxStablePower at 101 RPM points and fills two 1001-point arrays by
 * linear interpolation between them. It then normalises both arrays against their peaks, and
 * UpdateGraph redraws the curves with markers for the current and maximum RPM.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Blocks.FuelEngines.Uis
{
    public class FuelOutputGraphTab : SuperScreen<EngineModelBlock>
    {
        // Fields --------------------------------------------------------------
        public static ILocFile _locFile = Loc.GetFile("FuelEngines_FuelOutputGraphTab");

        public override Content Name => 
            new Content(_locFile.Get("Tab_FuelOutputGraphTab", "Output graph", true), new ToolTip(_locFile.Get("Tab_FuelOutputGraphTab_Tip", "Stable output across the full RPM range", true), 200f), "fuelengine_outputgraph");

        private ScreenSegmentGraph _graph;
        /// <summary>
        /// Indexed in tenths of an RPM step: the sample for rpm lands at rpm * 10 with nine
        /// interpolated points after it, and index 1000 holds the final sample at rpm 100.
        /// </summary>
        private float[] _power = new float[1001];
        private float[] _powerPerMat = new float[1001];

        /// <summary>
        /// Curves are divided by their peak times 1.4, so each peak plots at about 0.71 of the
        /// graph height.
        /// </summary>
        private const float GRAPH_TOP_PADDING_FACTOR = 1.4f;

        public FuelOutputGraphTab(ConsoleWindow window, EngineModelBlock focus) : base(window, focus)
        {
        }

        public override void Build()
        {
            AddRpmControl();
            AddStableInfo();
            AddGraph();
        }

        // UI segments ---------------------------------------------------------
        protected void AddRpmControl()
        {
            CreateHeader(_locFile.Get("Header_RpmConfiguration", "RPM setup", true), new ToolTip(_locFile.Get("Header_RpmConfiguration_Tip", "Change max possible RPM here", true), 200f), 0);
            ScreenSegmentStandard screenSegmentStandard = CreateStandardSegment(0);
            screenSegmentStandard.SpaceBelow = 20f;
            screenSegmentStandard.AddInterpretter(Quick.Slider<EngineData>(_focus.Data, (EngineData I) => "MaximumRelativeRpm", null));
        }

        protected void AddStableInfo()
        {
            CreateHeader(_locFile.Get("Header_StableInfo", "Stable output and efficiency", true), new ToolTip(_locFile.Get("Header_StableInfo_Tip", "Output once temperatures are stabilized", true), 200f), 0);
            ScreenSegmentTable screenSegmentTable = CreateTableSegment(4, 2);
            screenSegmentTable.SqueezeTable = false;
            screenSegmentTable.SpaceBelow = 20f;
            SubjectiveDisplay<EngineModelBlock> stablePowerDisplay = new SubjectiveDisplay<EngineModelBlock>(_focus, M.m<EngineModelBlock>((EngineModelBlock I) => string.Format("<<{0}>>", Rounding.R1(I.Node.MaxStablePower(out var _, out var _, out var _, -1, true, true)))), null);
            SubjectiveDisplay<EngineModelBlock> powerPerMaterialDisplay = new SubjectiveDisplay<EngineModelBlock>(_focus, M.m<EngineModelBlock>(delegate (EngineModelBlock I)
            {
                var maxStablePower_ = I.Node.MaxStablePower(out _, out _, out var materialUse_, -1, true, true);
                var powerPerMat = 0f;
                if (materialUse_ > 0)
                {
                    // Material use is divided by MaterialToFuelRatio before power is divided by
                    // the result; the materialUse_ > 0 check shows 0 instead of dividing by zero.
                    powerPerMat = maxStablePower_ / (materialUse_ / GameConstants.MaterialToFuelRatio);
                }
                return string.Format("<<{0}>>", Rounding.R1(powerPerMat));
            }), null);
            AddDataRow(screenSegmentTable, _locFile.Get("String_StablePower", "Stable power", true), stablePowerDisplay);
            AddDataRow(screenSegmentTable, _locFile.Get("String_StablePowerPerMat", "Stable power/material", true), powerPerMaterialDisplay);
        }

        protected void AddGraph()
        {
            CreateHeader(_locFile.Get("Header_Graph", "Output and efficiency across the RPM range", true), new ToolTip(_locFile.Get("Header_Graph_Tip", "Graph showing how power output and power/material changes as RPM goes up", true), 200f), 0);
            // X spans 0 to 1000 to match the array indices, and Y spans 0 to 1 to match the
            // normalised values.
            _graph = CreateGraphSegment(new Vector2(0f, 1000f), new Vector2(0f, 1f));
            _graph.SpaceAbove = 10f;

            // Space
            CreateSpace(0);

            // And add an empty segment at the bottom
            CreateStandardSegment(0);
        }

        protected void UpdateGraph()
        {
            _graph.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Windows.ConsoleWindow.Style;
            _graph.FillBackground();

            // The key is cleared before it is refilled because this runs on every
            // LateUpdateWhenActive.
            _graph.Key.Clear();
            _graph.Key.Add(_locFile.Get("String_StablePower", "Stable power", true).ColorThisString(Color.yellow));
            _graph.Key.Add(_locFile.Get("String_StablePowerPerMat", "Stable power/material", true).ColorThisString(Color.green));
            _graph.Key.Add(_locFile.Get("String_MaxRpm", "Maximum RPM", true).ColorThisString(Color.red));
            _graph.Key.Add(_locFile.Get("String_CurrentRpm", "Current RPM", true).ColorThisString(Color.white));

            _graph.PLOT(_power.Length, I => I, (i, Y) => _power[i], t => Color.yellow, 2f);
            _graph.PLOT(_powerPerMat.Length, I => I, (i, Y) => _powerPerMat[i], t => Color.green, 2f);
            // The current RPM marker sits at RelativeRpm * 1000 - 5 but never below 3; RelativeRpm
            // 0.5 gives 495, and RelativeRpm 0 gives 3.
            _graph.Line(Mathf.Max(_focus.Node.RelativeRpm * 1000f - 5f, 3f), 1f, Color.white, 3f);
            // The maximum RPM marker uses the same scale; e.g. MaximumRelativeRpm 1 gives 998.
            _graph.Line((float)_focus.Node.GoverningBlock.Data.MaximumRelativeRpm * 1000f - 2f, 1f, Color.red, 2f);
        }
        public override void LateUpdateWhenActive()
        {
            float power = 0f;                // Stable power output
            float powerPerMat = 0f;          // Stable power/material
            float nextPower = 0f;            // Stable power output of next rpm point
            float nextPowerPerMat = 0f;      // Stable power/material of next rpm point
            // Peaks start at 1, so normalisation never divides by zero, and curves that peak below
            // 1 are scaled as if their peak were 1.
            float maxPower = 1f;             // Highest stable power output
            float maxPowerPerMat = 1f;       // Highest stable power/material
            // Evaluates MaxStablePower three times at rpm 0, twice at each rpm from 1 to 99 and
            // once at rpm 100, for 202 calls per pass.
            for (int rpm = 0; rpm <= 100; rpm++)
            {
                power = _focus.Node.MaxStablePower(out _, out _, out var materialUse_, rpm, false, false);
                powerPerMat = materialUse_ == 0 ? 0 : power / (materialUse_ / GameConstants.MaterialToFuelRatio);
                if (rpm != 100) // We always have a next value to interpolate when not at max possible RPM
                {
                    nextPower = _focus.Node.MaxStablePower(out _, out _, out var nextMaterialUse_, rpm + 1, false, false);
                    nextPowerPerMat = nextMaterialUse_ == 0 ? 0 : nextPower / (nextMaterialUse_ / GameConstants.MaterialToFuelRatio);
                    if (rpm == 0) // The power/material at 0 rpm is skewed, so it is extrapolated from the next two points instead
                    {
                        float afterNextPower = _focus.Node.MaxStablePower(out _, out _, out var afterNextMaterialUse_, rpm + 2, false, false);
                        float afterNextPowerPerMat = afterNextMaterialUse_ == 0 ? 0 : afterNextPower / (afterNextMaterialUse_ / GameConstants.MaterialToFuelRatio);
                        // Linear extrapolation from rpm 1 and rpm 2: values of 8 and 9 give 8 + (8
                        // - 9) = 7.
                        powerPerMat = nextPowerPerMat + (nextPowerPerMat - afterNextPowerPerMat);
                    }
                    // Interpolate 10 points between this rpm point and the next
                    for (int i = 0; i < 10; i++)
                    {
                        int index = rpm * 10 + i;
                        // i = 0 reproduces the sample exactly; e.g. power 40 at rpm 3 and 50 at
                        // rpm 4 fill indices 30 to 39 with 40, 41, up to 49.
                        _power[index] = power + i * (nextPower - power) / 10;
                        _powerPerMat[index] = powerPerMat + i * (nextPowerPerMat - powerPerMat) / 10;
                    }
                }
                else
                {
                    // rpm 100 has no next point, so its sample goes straight into the last slot.
                    _power[1000] = power;
                    _powerPerMat[1000] = powerPerMat;
                }
                // Peaks are taken from the samples only, since interpolated points lie between two
                // samples and cannot exceed them; the extrapolated power/material value at rpm 0
                // does count toward its peak.
                if (power > maxPower)
                {
                    maxPower = power;
                }
                if (powerPerMat > maxPowerPerMat)
                {
                    maxPowerPerMat = powerPerMat;
                }
            }

            // Normalize points
            for (int i = 0; i <= 1000; i++)
            {
                // Clamp01 keeps every value within the graph's 0 to 1 Y range.
                _power[i] = Mathf.Clamp01(_power[i] / (maxPower * GRAPH_TOP_PADDING_FACTOR));
                _powerPerMat[i] = Mathf.Clamp01(_powerPerMat[i] / (maxPowerPerMat * GRAPH_TOP_PADDING_FACTOR));
            }

            // Draw graph
            UpdateGraph();
        }

        // Utility -------------------------------------------------------------
        protected void AddDataRow(ScreenSegmentTable table, string text, IInterpretter subject)
        {
            // Each call adds four cells, padding the label and the value with an empty cell on
            // each side.
            table.AddInterpretter(new Empty());
            table.AddInterpretter(StringDisplay.Quick(text));
            table.AddInterpretter(subject);
            table.AddInterpretter(new Empty());
        }
    }
}
