/*
 * Builds the configuration window for a display panel, with one section per gauge in the order
 * left, middle, right. Each section has a drop-down of every GaugeDisplayType, a flip toggle, and
 * a two-handle range bar. The toggle and the range bar are hidden for GroundForwardSpeed. Choosing
 * a new type goes through SetDisplayType, which resets the gauge's range and then rebuilds the
 * window so the range bar picks up the new bounds.
 */
using SeltaVel.Ui.Tips;
using System;
using System.Linq;
using UnityEngine;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Builders;
using SeltaVel.Ui.Consoles.Interpretters;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Segments;


namespace SeltaVel.Blocks.Decorative.Display
{
    public class DisplayPanelUi : ConsoleUi<DisplayPanel>
    {
        public static SeltaVel.Localisation.Runtime.FileManagers.Files.ILocFile _locFile;

        static DisplayPanelUi()
        {
            _locFile = SeltaVel.Localisation.Loc.GetFile("Decor_Display_DisplayPanelUI");
        }

        public DisplayPanelUi(DisplayPanel focus) : base(focus)
        {

        }

        protected override ConsoleWindow BuildInterface(string suggestedName = "")
        {
            // The window has a fixed scaled size of 600 by 780 at offset (10, 10).
            ConsoleWindow displayPanelWindow = NewWindow(0, _locFile.Get("WindowTitle", "Display Panel configuration"), new ScaledRectangle(10, 10, 600, 780));
            displayPanelWindow.DisplayTextPrompt = false;

            displayPanelWindow.Screen.CreateHeader(_locFile.Get("Header_LeftGauge", "Left gauge"), new ToolTip(_locFile.Get("Header_LeftGauge_Tip", "Configure the left gauge"), 200f));
            // Data2 is the left gauge and Data1 the middle one, matching the mapping in
            // DisplayPanel.
            AddGauge(displayPanelWindow, _focus.Data2);
            displayPanelWindow.Screen.CreateHeader(_locFile.Get("Header_MiddleGauge", "Middle gauge"), new ToolTip(_locFile.Get("Header_MiddleGauge_Tip", "Configure the middle gauge"), 200f));
            AddGauge(displayPanelWindow, _focus.Data1);
            displayPanelWindow.Screen.CreateHeader(_locFile.Get("Header_RightGauge", "Right gauge"), new ToolTip(_locFile.Get("Header_RightGauge_Tip", "Configure the right gauge"), 200f));
            AddGauge(displayPanelWindow, _focus.Data3);

            return displayPanelWindow;
        }

        protected void AddGauge(ConsoleWindow window, GaugeData g)
        {
            // Reapplying the current type first forces the range bounds to that type's defaults
            // before the bar below reads them.
            g.SetDisplayType(g.DisplayType.Us);

            ScreenSegmentAbstract segment = window.Screen.CreateStandardHorizontalSegment();

            DropDownMenuAlt <GaugeDisplayType> gauageDropDown = new DropDownMenuAlt<GaugeDisplayType>(TextAnchor.MiddleCenter);
            // Every enum value is offered, using its enum name as both label and tooltip.
            gauageDropDown.SetItems((from x in Enum.GetValues(typeof(GaugeDisplayType)).Cast<GaugeDisplayType>()
                                     select new DropDownMenuAltItem<GaugeDisplayType>
                                     {
                                         Name = x.ToString(),
                                         ToolTip = x.ToString(),
                                         ObjectForAction = x
                                     }).ToArray());

            // The drop-down marks the entry equal to the gauge's current type and routes a choice
            // through SetDisplayType below.
            segment.AddInterpretter(new DropDown<GaugeData, GaugeDisplayType>(g, gauageDropDown, (GaugeData x, GaugeDisplayType val) => (GaugeDisplayType)x.DisplayType == val, SetDisplayType));
            // The flip toggle is hidden while the gauge shows ground forward speed.
            segment.AddInterpretter(Quick.Toggle<GaugeData>(g, (GaugeData x) => "Flipped")).SetConditionalDisplayFunction(() => g.DisplayType.Us != GaugeDisplayType.GroundForwardSpeed);
            segment = window.Screen.CreateStandardSegment();
            segment.SetConditionalDisplay(() => g.DisplayType.Us != GaugeDisplayType.GroundForwardSpeed);
            // The bar's limits are passed as values read at build time, so they only change when
            // the window is rebuilt.
            segment.AddInterpretter(Quick.DoubleNubBarWithCustomMinMax(g, (GaugeData x) => "Range", g.Range.Min, g.Range.Max, null));
        }

        /// <summary>
        /// A rebuild is needed because the range bar's limits were fixed when the window was built.
        /// </summary>
        private void SetDisplayType(GaugeData a, GaugeDisplayType val)
        {
            a.SetDisplayType(val);
            TriggerRebuild();
        }
    }
}
