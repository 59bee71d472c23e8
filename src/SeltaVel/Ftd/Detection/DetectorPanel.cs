/*
 * Builds a table with one row per detection component of the focused construct. Each row has six
 * cells: an on/off toggle, a status or error readout, the detection chance and smoke/chaff error
 * against the tracking panel's selected target, and the base bearing and range weights. Cell text
 * and tooltips are supplied as lambdas over the captured component, so values stay current without
 * rebuilding. The row count is cached at build time, and each late update rebuilds the table when
 * the construct's number of detectors changes.
 */
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Help;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Ftd.Detection
{
    public class DetectorPanel : SuperScreen<IMainConstructBlock>
    {
        /// <summary>
        /// Number of detection components at the last Build. LateUpdateWhenActive compares against
        /// it to notice added or removed detectors.
        /// </summary>
        private int count = 0;

        public static ILocFile _locFile;
    
        static DetectorPanel()       {
            // Loaded once for every panel instance. Each lookup below passes an English fallback
            // string alongside its key.
            _locFile = Loc.GetFile("Detection_Panel");
        }

        public DetectorPanel(ConsoleWindow window, IMainConstructBlock focus) : base(window, focus)
        {}
    
        public override void Build()
        {
            count = _focus.iBlockTypeStorage.DetectionComponents.Count;
            // Six columns match the six cells added per row. If the construct has no detectors,
            // the table gets zero rows.
            ScreenSegmentTable t = base.CreateTableSegment(6, count);
            t.SqueezeTable = false;

            for (int i = 0; i < count; i++)
            {   
                // Column index, reset to 0 for each row and post-incremented on every
                // AddInterpretter call, so the cells fill columns 0 to 5 in order.
                int j = 0;
                var det = _focus.iBlockTypeStorage.DetectionComponents[i];
                t.AddInterpretter(new Toggle(M.m(det.Name), M.m(() =>
                {
                    // Drawn while the tooltip is being produced, so the sensor is highlighted on
                    // hover. The radius is 1 + 0.5·sin(2t), which pulses between 0.5 and 1.5.
                    VectorLines.i.Current.Circle(det.PositionOfSensor, 1f + Mathf.Sin(Time.time * 2f) * 0.5f, Color.red, det.GameWorldUp, 5f, 10);
                    return det.GetToolTip();
                }), val => det.ParametersAndMaths.OnOff.Us = val, null, () => (bool)det.ParametersAndMaths.OnOff), i, j++).WrapText = false;

                var txt = t.AddInterpretter(new StringDisplay(M.m(() =>
                {
                    // An empty error string means the detector is running, so the
                    // tracked-construct count is shown; otherwise the error is shown in red rich
                    // text.
                    return det.ErrorString == ""
                        ? _locFile.Format("String_TargetsDetected", "<<{0}>> targets detected", det.ConstructsDetected)
                        : $"<color=red>{det.ErrorString}</color>";
                }), M.m(() =>
                {
                    // The tooltip follows the same empty-error test as the cell text, so it always
                    // explains whichever value is displayed.
                    return new ToolTip(det.ErrorString == ""
                        ? _locFile.Get("String_NumberOfConstructs", "The number of constructs we are currently tracking", true)
                        : _locFile.Get("String_IsCurrentlyStopping", "The feedback on what is currently stopping the equipment from running", true), 200f);
                })), i, j++);
                txt.WrapText = false;
                txt.Justify = TextAnchor.MiddleRight;

                // Target and its detection record are read each time a cell is drawn, so they
                // follow the tracking panel's current selection.
                var displayChange = t.AddInterpretter(new StringDisplay(M.m(() =>
                {
                    // With no tracking panel or no selection, target is null. The target != null
                    // test below then keeps the cell blank even if a detection record happens to
                    // match null.
                    var target = TrackingPanel.Instance?.Target;
                    var targetData = det.OurDetections.FirstOrDefault(detection => detection.Them == target);
                    if (target != null && targetData != null)
                        return _locFile.Format("Return_DetectionChance", "Detection chance <<{0}>>", targetData.ProbabilityOfDetection.ToString().PadLeft(4, '\u2007'));
                    return "";
                }),  M.m(new ToolTip(_locFile.Get("Tip_DetectCurrentTarget", "Chance to detect current target", true), 200f))), i, j++);
                displayChange.WrapText = false;
                // A fixed minimum width stops the column from collapsing while the cell text is
                // empty.
                displayChange.PrescribedMinWidth = new ScaledSizing(70f);
                displayChange.Justify = TextAnchor.MiddleRight;
                var scatterChange = t.AddInterpretter(new StringDisplay(M.m(() =>
                {
                    var target = TrackingPanel.Instance?.Target;
                    var targetData = det.OurDetections.FirstOrDefault(detection => detection.Them == target);
                    // Only shown when smoke or chaff is actually adding error. The figure-space
                    // padding to four characters keeps the digits right-aligned, as in the
                    // detection-chance column.
                    if (target != null && targetData != null && targetData.DefenseStrength > 0)
                        return _locFile.Format("Return_DefenseStrength", "Error from smoke/chaff <!{0}m>>", targetData.DefenseStrength.R1().ToString().PadLeft(4, '\u2007'));
                    return "";
                }), M.m(new ToolTip(_locFile.Get("Tip_DefenseStrength", "The error in detections caused by smoke or chaff. This is added to the base inaccuracy of the sensor in both bearing and range.", true), 200f))), i, j++);
                scatterChange.WrapText = false;
                scatterChange.PrescribedMinWidth = new ScaledSizing(70f);
                scatterChange.Justify = TextAnchor.MiddleRight;

                var bl = t.AddInterpretter(new StringDisplay(M.m(() =>
                {
                    return _locFile.Format("String_BearingWeight", "Bearing weight: <<{0}>>", det.BaseBearingWeight.R2());
                }),  M.m(() =>
                {
                    return new ToolTip(_locFile.Get("String_BearingWeightExplanation", "The base weight of this detector when estimating the bearing to the target. This will be reduced if other factors decrease the detector's accuracy.", true), 200f);
                })), i, j++);
                bl.WrapText = false;
                // The weight columns are left-justified, unlike the right-justified readouts
                // before them.
                bl.Justify = TextAnchor.MiddleLeft;

                var dis = t.AddInterpretter(new StringDisplay(M.m(() =>
                {
                    return _locFile.Format("String_RangeWeight", "Range weight: <<{0}>>", det.BaseRangeWeight.R2());
                }), M.m(() =>
                {
                    return new ToolTip(_locFile.Get("String_RangeWeightExplanation", "The base weight of this detector when estimating the range to the target. This will be reduced if other factors decrease the detector's accuracy.", true), 200f);
                })), i, j++);
                dis.WrapText = false;
                dis.Justify = TextAnchor.MiddleLeft;
            }
        }

        public override void LateUpdateWhenActive()
        {
            base.LateUpdateWhenActive();
            // Only a change in count triggers a rebuild. Changes to an existing detector's values
            // show up through the cell lambdas instead.
            if (_focus.iBlockTypeStorage.DetectionComponents.Count != count)
            {
                TriggerRebuild();
            }
        }
    }
}
