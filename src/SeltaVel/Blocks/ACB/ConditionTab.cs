/*
 * Builds the console tab where a control block's trigger condition is chosen and tuned. Each
 * condition category gets a table of toggles for picking the condition's data type; choosing one
 * writes its id into the condition configuration and rebuilds the screen. When the chosen type is
 * not NoConfiguration, the Configure section adds a slider for each variable that exists, plus an
 * invert toggle. Settings sliders for the activation delay and the minimum activation interval
 * follow. A summary display closes the tab.
 */
using System.Linq;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using static SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers.Quick;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Displayer.Types;


// ReSharper disable InconsistentNaming

namespace SeltaVel.Blocks.ACB
{
    public class ConditionTab : SuperScreen<ControlBlock>
    {
        /// <summary>
        /// Filled once by the static constructor and shared by every instance. Each Get or Format
        /// call takes a key and the fallback text to use for it.
        /// </summary>
        public static ILocFile _locFile;


        static ConditionTab()
        {
            _locFile = Localisation.Loc.GetFile("ACB_UI_ConditionTab");
        }

        public ConditionTab(ConsoleWindow window, ControlBlock focus) : base(window, focus)
        {
        }

        public override Content Name
        {
            get
            {
                string str = _locFile.Get("String_Condition", "Condition");
                // Slave Condition replaces the plain label rather than adding to it.
                if (_focus.IsSlaveCondition)
                {
                    str = _locFile.Get("String_SlaveCondition", "Slave Condition");
                }
                // The disabled state takes precedence: a disabled block is never labelled valid,
                // even when its condition is valid. With the fallback strings, an enabled slave
                // block whose condition is valid shows "<color=lime>Slave Condition
                // (valid)</color>".
                if (!_focus.Data.IsEnabled)
                {
                    str = _locFile.Format("String_Disabled", "<color=red>{0} (disabled)</color>", str);
                }
                else if (_focus.IsConditionValid)
                {
                    str = _locFile.Format("String_Valid", "<color=lime>{0} (valid)</color>", str);
                }

                return new Content(str, new Ui.Tips.ToolTip(_locFile.Get("String_Condition_Tip", "Control the conditions under which the control block triggers. If your action is invalid then the condition will be used as a Slave Condition for triggering other ACBs.")));
            }
        }

        public override void Build()
        {
            foreach (ACB_ConditionsCategory allCategory in ACB_Category<ACB_ConditionsCategory>.AllCategories)
            {
                ScreenSegmentTable screenSegmentTable = CreateTableSegment(3, 15);
                screenSegmentTable.SqueezeTable = false;
                screenSegmentTable.BackgroundStyleWhereApplicable =
                    ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackgroundWithHeader.Style;
                screenSegmentTable.NameWhereApplicable = allCategory.Name;
                foreach (ACB_DataDescBase data in allCategory.m_AllData)
                {
                    // Every category's toggles write to the same DataTypeId. A toggle shows as
                    // selected when its DataId equals the stored id.
                    screenSegmentTable.AddInterpretter(SubjectiveToggle<ACB_DataDescBase>.Quick(data, data.Name,
                        new Ui.Tips.ToolTip(data.TooltipText),
                        (I, b) =>
                        {
                            // The toggle's bool argument is ignored, so clicking a toggle always
                            // selects its type. The rebuild is needed so the Configure section is
                            // regenerated for the new type's variables.
                            _focus.TheConditionConfiguration.DataTypeId.Us = I.DataId;
                            TriggerScreenRebuild();
                        },
                        I => _focus.TheConditionConfiguration.DataTypeId.Us == I.DataId));
                }
            }

            CreateSpace();

            if (_focus.TheConditionConfiguration.DataTypeId != ACB_DataTypeId.NoConfiguration)
            {
                CreateHeader(_locFile.Get("Header_Configure", "Configure"),
                    new Ui.Tips.ToolTip(_locFile.Get("Header_Configure_Tip", "Configure the conditional input")));

                // The row count is the number of variables that exist, plus one row when the type
                // can be inverted. This matches the sliders added below plus the invert toggle.
                ScreenSegmentTable screenSegmentTable = CreateTableSegment((from t in _focus.TheConditionConfiguration.AllVariables where t.IsExists select t).Count() + (_focus.TheConditionConfiguration.TheDataDesc.IsCanBeInverted ? 1 : 0), 1);
                screenSegmentTable.SqueezeTable = false;

                for (int index = 0; index < _focus.TheConditionConfiguration.AllVariables.Count; ++index)
                {
                    ACB_VariableValue t = _focus.TheConditionConfiguration.AllVariables[index];
                    if (t.IsExists)
                    {
                        // Every delegate routes through TheVariableDescription. The setter stores
                        // ToggleSelect(f) rather than the raw bar value f, so the description
                        // decides which value a bar position becomes.
                        SubjectiveFloatClampedWithBarFromMiddle<ACB_VariableValue> clampedWithBarFromMiddle = new SubjectiveFloatClampedWithBarFromMiddle<ACB_VariableValue>(M.m<ACB_VariableValue>(I => I.TheVariableDescription.ToggleMin()), M.m<ACB_VariableValue>(I => I.TheVariableDescription.ToggleMax()), M.m<ACB_VariableValue>(I => I.TheVariableDescription.ToggleUs(I.Us)), M.m<ACB_VariableValue>(I => I.TheVariableDescription.ToggleStep()), M.m<ACB_VariableValue>(I => I.TheVariableDescription.ToggleDefault()), t, M.m<ACB_VariableValue>(I => I.TheVariableDescription.ToggleName(I.Name, I.Us)), (I, f) => I.Us = I.TheVariableDescription.ToggleSelect(f), null, M.m<ACB_VariableValue>(I => new Ui.Tips.ToolTip(_locFile.Format("Bar_Adjust", "Adjust {0}", I.Name))), new string[0]);
                        // The text box appears only when the description has no toggles, that is,
                        // when AllToggles is null or empty.
                        clampedWithBarFromMiddle.DisplayTextBox = t.TheVariableDescription.AllToggles == null || t.TheVariableDescription.AllToggles.Count == 0;
                        screenSegmentTable.AddInterpretter(clampedWithBarFromMiddle);
                    }
                }

                // The invert toggle is always added and bound by the name "IsInverted". It stays
                // hidden unless the current data description can be inverted.
                SubjectiveToggle<Core.Serialisation.Parameters.Prototypes.Var<bool>> subjectiveToggle = screenSegmentTable.AddInterpretter(Toggle(_focus.TheConditionConfiguration, I => "IsInverted"));
                subjectiveToggle.SetConditionalDisplayFunction(() => _focus.TheConditionConfiguration.TheDataDesc.IsCanBeInverted);
            }

            CreateHeader(_locFile.Get("Header_Settings", "Settings"),
                new Ui.Tips.ToolTip(_locFile.Get("Header_Settings_Tip", "Control the activation delay and maximum activation frequency here.")));
            ScreenSegmentTable settingsTable = CreateTableSegment(2, 4);
            settingsTable.SqueezeTable = false;
            // Both settings sliders are bound by field name on the block's Data rather than on the
            // condition configuration.
            settingsTable.AddInterpretter(Slider(_focus.Data, I => "AffectDelay", null));
            settingsTable.AddInterpretter(Slider(_focus.Data, I => "MinActivationInterval", null));

            CreateHeader(_locFile.Get("Header_SummaryAndStatus", "Summary and status"),
                new Ui.Tips.ToolTip(_locFile.Get("Header_SummaryAndStatus_Tip", "The summary is shown below")));
            ScreenSegmentTable summaryTable = CreateTableSegment(1, 1);
            summaryTable.SqueezeTable = false;
            summaryTable.BackgroundStyleWhereApplicable = ConsoleStyles.Instance.Styles.Segments.OptionalSegmentBrightBackground.Style;
            SubjectiveDisplay<ControlBlock> subjectiveDisplay = summaryTable.AddInterpretter(SubjectiveDisplay<ControlBlock>.Quick(_focus, M.m<ControlBlock>(I => I.ConditionDescription), _locFile.Get("Display_IsNotCurrentlyTriggering", "The status of the condition is displayed here. Red means it is not currently triggering the ACB, green means it is.")));
            // The summary is hidden whenever the condition is invalid. Its text comes from
            // ConditionDescription and wraps to fit the table.
            subjectiveDisplay.SetConditionalDisplayFunction(() => _focus.IsConditionValid);
            subjectiveDisplay.WrapText = true;
        }
    }
}
