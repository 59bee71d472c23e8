/*
 * Builds the console tab of an automatic control block where the player picks a target type, an
 * action for that target, the action's variables and the filters that choose the affected blocks.
 * Toggles write into the block's configuration and trigger a rebuild, so the screen is redrawn
 * from the new state. Behaviour-type variables are shown as a dropdown that this class fills from
 * the mainframes on the construct. They are turned back into names by scanning every AI entity for
 * a behaviour whose converted GUID matches the stored number. The dropdown list and the last match
 * are held in static fields shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Ai;
using SeltaVel.Ai.Modules;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Texts;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.Blocks.ACB
{
    public class TargetTab : SuperScreen<ControlBlock>
    {
        /// <summary>
        /// These static fields are shared by every open tab: the dropdown list is rebuilt on each
        /// call to SelectBehaviourAcbUI, and the last found behaviour serves as a one-entry cache
        /// for GetBehaviourFromValue.
        /// </summary>
        public static ILocFile _locFile;
        protected static List<DropDownMenuAltItem<int>> _allBehavioursItems;
        protected static Tuple<AiNode, ComponentId> _lastBehaviourFound;

        static TargetTab()
        {
            _allBehavioursItems = new List<DropDownMenuAltItem<int>>();
            _lastBehaviourFound = null;
            _locFile = Loc.GetFile("ACB_UI_TargetTab");
        }
        public TargetTab(ConsoleWindow window, ControlBlock focus)
            : base(window, focus)
        {
        }

        public override Content Name
        {
            get
            {
                // The wrappers stack: a slave action that is disabled and valid reads as the green
                // "valid" text wrapped around the red "disabled" text wrapped around "Slave
                // Action".
                string text = _locFile.Get("String_Target&Action", "Target & Action");
                if (this._focus.IsSlaveAction)
                    text = _locFile.Get("String_SlaveAction", "Slave Action");
                if (!this._focus.Data.IsEnabled)
                    text = _locFile.Format("String_Disabled", "<color=red>{0} (disabled)</color>", new object[] { text });
                if (this._focus.IsActionValid)
                    text = _locFile.Format("String_Valid", "<color=lime>{0} (valid)</color>", new object[] { text });
                
                return new Content(text, new ToolTip(_locFile.Get("String_Target&Action_Tip", "Select the target type and action to take on your target when the condition is met. When the action is valid the text turns green. Slave Action means that the condition of this ACB is not configured and as such this ACB will be triggered by other ACBs.")));
            }
        }

        public override void Build()
        {
            // Builds the layout in order: one table of target toggles per category, then the
            // action section if a target is chosen, then the range and name filters.
            base.Build();
            
            foreach (ACB_TargetsCategory category in ACB_TargetsCategory.AllCategories)
            {
                ConsoleStyle consoleStyle = ConsoleStyles.Instance.Styles;
                // Each target category gets its own table with a header named after that category.
                ScreenSegmentTable screenSegmentTable = base.CreateTableSegment(3, 15);
                screenSegmentTable.SqueezeTable = false;
                screenSegmentTable.NameWhereApplicable = category.Name;
                screenSegmentTable.BackgroundStyleWhereApplicable = consoleStyle.Segments.OptionalSegmentDarkBackgroundWithHeader.Style;
                foreach (ACB_DataDescBase acb_DataDescBase in category.m_AllData)
                {
                    screenSegmentTable.AddInterpretter<SubjectiveToggle<ACB_DataDescBase>>(SubjectiveToggle<ACB_DataDescBase>.Quick(acb_DataDescBase, acb_DataDescBase.Name, new ToolTip(acb_DataDescBase.TooltipText), delegate (ACB_DataDescBase I, bool b)
                    {
                        // Clicking the target that is already selected does nothing, so a target
                        // can be changed but not cleared from here.
                        if(this._focus.SelectedTarget != I.DataId)
                        {
                            //Clear the action when the target is changed to avoid potential invalid states
                            this._focus.TheActionConfiguration.DataTypeId.Us = 0;
                            this._focus.SelectedTarget = I.DataId;
                            // A rebuild is needed because the action list below depends on the
                            // selected target.
                            base.TriggerScreenRebuild();
                        }
                    }, (ACB_DataDescBase I) => this._focus.SelectedTarget == I.DataId));
                }
            }
            
            int space = 20;
            // A value of -1 means no target is chosen; the block is told its action configuration
            // changed, and the action section below is skipped.
            if (_focus.SelectedTarget == -1) _focus.OnActionConfigurationChanged();
            if (this._focus.SelectedTarget != -1)
            {
                base.CreateSpace(space);
                base.CreateHeader(_locFile.Get("Header_SelectAction", "Select action to take"), new ToolTip(_locFile.Get("Header_SelectAction_Tip", "Select and customise the action to take")), InsertPosition.End);
                
                ACB_ActionsCategoryDesc acb_ActionsCategoryDesc;
                // A target with no entry in the lookup leaves acb_ActionsCategoryDesc null, so no
                // action table is drawn.
                ACB_DataDesc<ACB_ActionsCategoryDesc, ACB_TargetsCategory>.AllDataDescPerType.TryGetValue(this._focus.SelectedTarget, out acb_ActionsCategoryDesc);
                if (acb_ActionsCategoryDesc != null)
                {
                    ScreenSegmentTable screenSegmentTable = base.CreateTableSegment(4, 100);
                    foreach (ACB_DataDescBase acb_DataDescBase in acb_ActionsCategoryDesc.TheCorrespondingActionsCategory.m_AllData)
                    {
                        screenSegmentTable.AddInterpretter<SubjectiveToggle<ACB_DataDescBase>>(SubjectiveToggle<ACB_DataDescBase>.Quick(acb_DataDescBase, acb_DataDescBase.Name, new ToolTip(acb_DataDescBase.TooltipText), delegate (ACB_DataDescBase I, bool b)
                        {
                            // The rebuild makes the variable controls below follow the newly
                            // chosen action.
                            this._focus.TheActionConfiguration.DataTypeId.Us = I.DataId;
                            base.TriggerScreenRebuild();
                        }, (ACB_DataDescBase I) => this._focus.TheActionConfiguration.DataTypeId == I.DataId));
                    }
                }
                ScreenSegmentStandard screenSegmentStandard = base.CreateStandardSegment(InsertPosition.End);
                // An id of 0 means no action is chosen, which is also the value set when the
                // target changes, so no variable controls or description are shown.
                if (this._focus.TheActionConfiguration.DataTypeId > 0)
                {
                    for (int i = 0; i < _focus.TheActionConfiguration.AllVariables.Count; i++)
                    {
                        ACB_VariableValue CurrentVariable = _focus.TheActionConfiguration.AllVariables[i];
                        // Variables whose IsExists flag is false get no control.
                        if (CurrentVariable.IsExists)
                        {
                            // A variable's description either supplies its own UI callback, or is
                            // shown as a colour picker when IsColor is set, or otherwise as a
                            // clamped slider.
                            if (CurrentVariable.TheVariableDescription.SpecificUI != null)
                            {
                                //Specific UI exists
                                 CurrentVariable.TheVariableDescription.SpecificUI(screenSegmentStandard, this._focus, CurrentVariable);
                            }
                            else if (!CurrentVariable.TheVariableDescription.IsColor)
                            {
                                // The slider step is 1 / 10^DecimalPlaces, e.g. 2 decimal places
                                // give 0.01. The label is the name, the current value and the unit
                                // in brackets when one is set, e.g. "Range 50 [m]:", or "Range
                                // 50:" without a unit.
                                screenSegmentStandard.AddInterpretter<SubjectiveFloatClampedWithBarFromMiddle<ACB_VariableValue>>(new SubjectiveFloatClampedWithBarFromMiddle<ACB_VariableValue>((ACB_VariableValue I) => (float)I.TheVariableDescription.Min, (ACB_VariableValue I) => (float)I.TheVariableDescription.Max, (ACB_VariableValue I) => (float)I.Us, (ACB_VariableValue I) => 1f / Mathf.Pow(10f, (float)I.TheVariableDescription.DecimalPlaces), (ACB_VariableValue I) => (float)I.TheVariableDescription.Default, CurrentVariable, (ACB_VariableValue I) => I.Name + " " + I.Us + (string.IsNullOrEmpty(I.TheVariableDescription.UnitAsString) ? ":" : " [" + I.TheVariableDescription.UnitAsString + "]:"), delegate (ACB_VariableValue I, float f)
                                {
                                    I.Us = (double)f;
                                }, null, (ACB_VariableValue I) => new ToolTip(_locFile.Format("Tip_Adjust", "Adjust {0}", I.Name)), new string[0]));
                            }
                            else
                            {
                                screenSegmentStandard.AddInterpretter<SubjectiveColorChanger<ACB_VariableValue>>(new SubjectiveColorChanger<ACB_VariableValue>(CurrentVariable, (ACB_VariableValue I) => _locFile.Format("Popup_ColorPicker", "Color picker for: {0}", I.Name), (ACB_VariableValue I) => new ToolTip(_locFile.Get("Popup_ColorPicker_Tip", "Click here to change the color")), delegate (ACB_VariableValue I)
                                {
                                    // The colour is packed into an integer stored in the double
                                    // value: red in bits 17-22, green in 11-16 and blue in 5-10 (6
                                    // bits each, 0-63), and alpha in bits 0-4 (0-31).
                                    int Color = (int)CurrentVariable.Us;
                                    int r = Color >> 17 & 63;
                                    int g = Color >> 11 & 63;
                                    int b = Color >> 5 & 63;
                                    int a = Color & 31;
                                    return new Color((float)r / 63f, (float)g / 63f, (float)b / 63f, (float)a / 31f);
                                }, delegate (ACB_VariableValue I, Color c)
                                {
                                    // Each channel is scaled to its bit width and truncated, e.g.
                                    // red 0.5 gives (int)31.5 = 31.
                                    int r = (int)(c.r * 63f);
                                    int g = (int)(c.g * 63f);
                                    int b = (int)(c.b * 63f);
                                    int a = 31;
                                    // Without RGBA the alpha field is forced to 31, which reads
                                    // back as fully opaque; e.g. white packs to 63<<17 | 63<<11 |
                                    // 63<<5 | 31.
                                    if (I.TheVariableDescription.IsRGBA) a = (int)(c.a * 31f);
                                    CurrentVariable.Us = (double)(r << 17 | g << 11 | b << 5 | a);
                                }, new string[0]));
                            }
                        }
                    }
                    // The description follows the action list, so it is shown only when an action
                    // is selected.
                    screenSegmentStandard.AddInterpretter<SubjectiveDisplay<ControlBlock>>(SubjectiveDisplay<ControlBlock>.Quick(_focus, (ControlBlock I) => I.ActionDescription, _locFile.Get("Display_DescriptionOf", "A description of the selected action")));
                }
            }
            
            base.CreateSpace(space);
            base.CreateHeader(_locFile.Get("Header_FilterAffectedComponents", "Filter affected components"), new ToolTip(_locFile.Get("Header_FilterAffectedComponents_Tip", "Customise some filters based on distance from the Automatic Control Block and name")), InsertPosition.End);
            
            ScreenSegmentStandard filterSegment = base.CreateStandardSegment(InsertPosition.End);
            // The range slider shows "[no limit]" when the value equals
            // ControlBlock.MAX_ACB_RANGE, and the plain number for any other value.
            filterSegment.AddInterpretter<SubjectiveFloatClampedWithBar<Var<int>>>(Quick.SliderInt<ControlBlockData>(this._focus.Data, (ControlBlockData I) => "AffectRange", delegate   (float f)
            {
                if (f != ControlBlock.MAX_ACB_RANGE)
                    return f.ToString();
                else
                    return _locFile.Get("String_NoLimit", "[no limit]");
            }));
            // The search pattern is stored as typed, and the validation callback returns null for
            // every input.
            filterSegment.AddInterpretter<TextInput<ControlBlockData>>(new TextInput<ControlBlockData>(this._focus.Data, (ControlBlockData I) => I.SearchPattern.Us, (ControlBlockData I) => _locFile.Get("Input_SearchPattern", "Search pattern"), (ControlBlockData I) => new ToolTip(_locFile.Get("Input_SearchPattern_Tip", "Will select all blocks in range whose name contains this 'Search Pattern'. Leave blank if you don't want to use it.")),
                delegate (ControlBlockData I, string s)
                {
                    I.SearchPattern.Us = s;
                },
                null, (string s) => s, (ControlBlockData I, string s) => null, new string[0]));
            // The count is singular only for exactly one block, e.g. "1 block controlled" but "0
            // blocks controlled".
            filterSegment.AddInterpretter<SubjectiveDisplay<ControlBlock>>(new SubjectiveDisplay<ControlBlock>(this._focus, (ControlBlock I) => _locFile.Format("Display_BlockControlled", "{0} block{1} controlled", I.AllBlocksToActivate.Count.ToString(), (1 == I.AllBlocksToActivate.Count ? "" : "s")), (ControlBlock I) => new ToolTip(_locFile.Get("Display_BlockControlled_Tip", "The number of blocks controlled by this ACB"))));
        }

        /// <summary>
        /// Clears the shared dropdown list and refills it with every behaviour routine from each
        /// mainframe on the construct, labelled "Behaviour [Mainframe]".
        /// </summary>
        protected static void UpdateBehavioursUiList(IMainConstructBlock MC)
        {
            _allBehavioursItems.Clear();

            for (int i = 0; i < MC.iBlockTypeStorage.MainframeStore.Count; i++)
            {
                AIMainframe currentMainframe = MC.iBlockTypeStorage.MainframeStore.Blocks[i];

                IEnumerable<AiBaseAbstract> allUsableBehaviours = currentMainframe.Pack.Packages.Where(t => t.RoutineType == AiRoutineType.Behaviour);
                foreach (AiBaseAbstract currentBehaviour in allUsableBehaviours)
                {
                    var newBehaviourItem = new DropDownMenuAltItem<int>();
                    newBehaviourItem.Name = GetFullBehaviourName(currentMainframe, currentBehaviour.OurId);
                    // Each item's value is the behaviour GUID converted to an int, the same form
                    // GetBehaviourFromValue compares against.
                    newBehaviourItem.ObjectForAction = currentBehaviour.OurId.Guid.ConvertGuidToInt();
                    newBehaviourItem.ToolTip = _locFile.Get("DropDown_SelectableAiBehaviour", "Selectable AI behaviour");
                    _allBehavioursItems.Add(newBehaviourItem);
                }
            }
        }

        /// <summary>
        /// Its parameters match the SpecificUI callback called in Build. It refreshes the shared
        /// behaviour list from the block's construct, then adds a dropdown that shows the item
        /// equal to the variable's value and writes the chosen int back into it.
        /// </summary>
        public static void SelectBehaviourAcbUI(ScreenSegmentAbstract seg, Block focus, ACB_VariableValue currentVariable)
        {
            UpdateBehavioursUiList(focus.MainConstruct);
            DropDownMenuAlt<int> menu = new DropDownMenuAlt<int>(TextAnchor.MiddleCenter);
            menu.SetItems(_allBehavioursItems.ToArray());

            seg.AddInterpretter<DropDown<ACB_VariableValue, int>>(new DropDown<ACB_VariableValue, int>(currentVariable, menu, (ACB_VariableValue I, int i) => I.Us == i, (ACB_VariableValue I, int i) => I.Us = i));
        }

        /// <summary>
        /// Returns "Behaviour [Mainframe]" for a stored behaviour value, or a localised "Unknown
        /// Behaviour" when no AI entity has a matching behaviour.
        /// </summary>
        public static string GetDisplayedBehaviourNameFromAcbId(double actionValue)
        {
            Tuple<AiNode, ComponentId> behaviourInfo = GetBehaviourFromValue(actionValue);

            if (behaviourInfo != null)
                return GetFullBehaviourName(behaviourInfo.Item1.GoverningBlock, behaviourInfo.Item2);
            else
                return _locFile.Get("Return_UnknownBehaviour", "Unknown Behaviour");
        }

        protected static string GetFullBehaviourName(AIMainframe theMainframe, ComponentId theBehaviour)
        {
            return theBehaviour.Name + " [" + theMainframe.IdSet.Name + "]";
        }

        /// <summary>
        /// Looks up which AI node owns the behaviour whose converted GUID equals the value, or
        /// returns null if none does.
        /// </summary>
        protected static Tuple<AiNode, ComponentId> GetBehaviourFromValue(double actionValue)
        {
            // The stored double is truncated to an int to compare with the converted GUIDs.
            int behaviourGuid = (int)actionValue;

            // A repeat lookup of the same value returns the cached pair without scanning; the
            // cache is checked by GUID only.
            if (_lastBehaviourFound != null && _lastBehaviourFound.Item2.Guid.ConvertGuidToInt() == behaviourGuid)
                return _lastBehaviourFound;

            // Scans every AI entity's master pack, considering only behaviour routines, and caches
            // and returns the first match found.
            foreach (AiNode a in Objects.Instance.AIEntities.Objects)
            {
                IEnumerable<AiBaseAbstract> allUsableBehaviours = a.Master.Pack.Packages.Where(t => t.RoutineType == AiRoutineType.Behaviour);
                foreach (AiBaseAbstract b in allUsableBehaviours)
                {
                    if (b.OurId.Guid.ConvertGuidToInt() == behaviourGuid)
                    {
                        _lastBehaviourFound = new Tuple<AiNode, ComponentId>(a, b.OurId);
                        return _lastBehaviourFound;
                    }
                }
            }

            return null;
        }
    }
}
