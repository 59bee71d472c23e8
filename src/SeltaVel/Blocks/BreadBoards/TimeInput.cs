/*
 * Breadboard input that outputs a time value chosen by TimeType. Total is the time since the
 * construct spawned, Delta is the cached fixed delta time, and Timer is an internal counter that
 * wraps back to zero. Each Run first advances the counter and then hands the chosen value to the
 * outputs. The editor segment offers a type drop-down built once for the class, and shows the
 * reset slider only while Timer is selected.
 */
using System;
using SeltaVel.Common.Circuits.Ui.Segments;
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer.Types;
using TimeType = SeltaVel.Blocks.BreadBoards.TimeType;
using SeltaVel.Common.Circuits;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Tips;
using UnityEngine;
using Interpretters = SeltaVel.Ui.Consoles.Interpretters;

namespace SeltaVel.Blocks.BreadBoards
{
    [LocalBoardComponentScraped("###Breadboards_TimeInput.Attribute_Time", "Time", "Outputs time-related values")]
    public class TimeInput : BreadboardModuleInput
    {
        public static ILocFile _locFile = Localisation.Loc.GetFile("Breadboards_TimeInput");

        /// <summary>
        /// Returns a fixed GUID.
        /// </summary>
        public override Guid ComponentTypeId => new("d4a44d29-1c43-45cf-ba84-ca7a1f990cd6");
        public override string Description => _locFile.Get("String_Description", "Outputs time-related values");

        #region Vars
        [LocalVariableScraped(0, "###Breadboards_SpeedInput.Attribute_TimeType", "Time type", "")]
        public Var<TimeType> TimeType { get; set; } = new(Blocks.BreadBoards.TimeType.Total);

        [LocalSliderScraped(1, "###Breadboards_SpeedInput.Attribute_TimerResetTime", "Timer reset time", "Time in seconds after which the timer resets to 0", 0.1f, 3600f, 0.1f)] 
        public VarFloatClamp TimerResetTime { get; set; } = new(1, 0.1f, 3600f);

        /// <summary>
        /// Per-instance counter in seconds. It advances on every Run whatever TimeType is, so
        /// switching to Timer shows a value that is already running.
        /// </summary>
        private float timerTime = 0;

        /// <summary>
        /// Shared by every TimeInput instance and built once in the static constructor.
        /// </summary>
        private static readonly DropDownMenuAlt<TimeType> DropDownMenu;
        #endregion

        static TimeInput()
        {
            // Any exception while building the menu is caught and discarded. In that case
            // DropDownMenu keeps whatever value it had when the exception was thrown.
            try
            {
                DropDownMenu = new DropDownMenuAlt<TimeType>();
                DropDownMenu.SetItems(new[]
                {
                    new DropDownMenuAltItem<TimeType> {Name = _locFile.Get("DropDown_Total", "Total"), ToolTip = _locFile.Get("DropDown_Total_Tip", "The time since the vehicle came into play in seconds"), ObjectForAction = Blocks.BreadBoards.TimeType.Total},
                    new DropDownMenuAltItem<TimeType> {Name = _locFile.Get("DropDown_Delta", "Delta"), ToolTip = _locFile.Get("DropDown_Delta_Tip", "The time between this and the previous frame in seconds"), ObjectForAction = Blocks.BreadBoards.TimeType.Delta},
                    new DropDownMenuAltItem<TimeType> {Name = _locFile.Get("DropDown_Timer", "Timer"), ToolTip = _locFile.Get("DropDown_Timer_Tip", "Timer that resets to 0s after a configurable number of seconds has passed"), ObjectForAction = Blocks.BreadBoards.TimeType.Timer},
                });
            }
            catch (Exception)
            {
            }
        }

        public TimeInput()
        {
            Width.AlterDefault(60);
            CreateOutput();
        }

        public override string DescribeOutput(int i)
        {
            return _locFile.Format("Return_TimeOutput", "The {0} time output here in [s]", TimeType.Us);
        }

        public override string DescribeOutputLink(int index)
        {
            return _locFile.Format("Return_TimeIn", "{0} time in [s]", TimeType.Us);
        }

        public override string GetString()
        {
            // The label shows the current value rounded with Rounding.R2, followed by "s".
            return _locFile.Format("Return_S", "{0}s", Rounding.R2(GetTime()));
        }

        public override bool Run()
        {
            // The timer is advanced before it is read, so Timer output already includes the
            // current step.
            UpdateTimer();
            AssignToOutputs(GetTime());
            return true;
        }

        private void UpdateTimer()
        {
            // For example, with TimerResetTime at 1 and a fixed delta of 0.02, the counter climbs
            // in steps of 0.02 and returns to 0 on the first step where it exceeds 1, roughly
            // every 50 runs.
            timerTime += GameTimer.Instance.FixedDeltaTimeCache;

            // The test is strictly greater-than, so a counter exactly equal to TimerResetTime is
            // kept for one more step. On reset the counter drops to 0 and does not carry over the
            // excess.
            if (timerTime > TimerResetTime) timerTime = 0f;
        }

        private float GetTime()
        {
            var toReturn = 0f;
            switch (TimeType.Us)
            {
                case Blocks.BreadBoards.TimeType.Total:
                    // Total stays at 0 when the module has no construct.
                    if (_construct != null) toReturn = _construct.SpawnTime.Since;
                    break;

                case Blocks.BreadBoards.TimeType.Delta:
                    toReturn = GameTimer.Instance.FixedDeltaTimeCache;
                    break;

                case Blocks.BreadBoards.TimeType.Timer:
                    toReturn = this.timerTime;
                    break;
            }

            return toReturn;
        }

        public override void PopulateStandardSegment(CircuitComponentStandardEditorSegment segment, CircuitBoardDisplay displayer)
        {
            base.PopulateStandardSegment(segment, displayer);
            CreateAddOutputButton(segment, displayer);
        }

        public override void PopulateSegment(CircuitComponentEditorSegment segment, CircuitBoardDisplay displayer)
        {
            segment.Resize(1, 2);

            segment.AddInterpretter(new DropDown<TimeInput, TimeType>(this, DropDownMenu, (I, f) => I.TimeType.Us == f, (I, f) => I.TimeType.Us = f));

            // The reset-time slider is shown only while TimeType is Timer, because the setting has
            // no effect on the other two types.
            segment.AddInterpretter(Interpretters.Subjective.Numbers.Quick.Slider<TimeInput>(this, t => nameof(TimerResetTime))).SetConditionalDisplayFunction(() => (TimeType)TimeType == Blocks.BreadBoards.TimeType.Timer);
        }

        public override int MaxOutputs => 5;
        public override int MinOutputs => 1;
    }
}
