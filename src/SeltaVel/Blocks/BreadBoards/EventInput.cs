/*
 * Reads a vehicle event or constant, chosen by name, and writes its value to the breadboard
 * outputs. When a construct is assigned, Initialise reflects over the properties of the
 * construct's Events object and builds both a name-to-event map and the drop-down items from them.
 * EventName holds the chosen property name, which OurEvent looks up in that map. Run then reads
 * the event at most once per SampleSpacing seconds, optionally resetting it, and outputs 0 on the
 * frames in between or when the name matches no entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SeltaVel.Common.Circuits;
using SeltaVel.Common.Circuits.Ui;
using SeltaVel.Common.Circuits.Ui.Segments;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Constructs.Modules.Main.Events;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Localisation.Widgets;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Numbers;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Layouts.DropDowns;
using UnityEngine;
using SeltaVel.Ftd.Constructs;

namespace SeltaVel.Blocks.BreadBoards
{
    [LocalBoardComponentScraped("###Breadboards_EventInput.Attribute_EventInput", "Event input", "Listen to various vehicle events such as weapons being fired.")]
    public class EventInput : BreadboardModuleInput
    {
        public static ILocFile _locFile = Loc.GetFile("Breadboards_EventInput");

        public override Guid ComponentTypeId => new Guid("3ccd1a87-dd8d-45b5-99c3-a1d214a645c1");

        public override string Description => EventInput._locFile.Get("String_Description", "Outputs the value of events on a particular frame of the simulation.");

        /// <summary>
        /// Keyed by property name on the Events object; filled by Initialise and empty until a
        /// construct is set, so before that every lookup fails and Run outputs 0.
        /// </summary>
        private Dictionary<string, IVehicleEvent> _eventNamesAndClasses = new Dictionary<string, IVehicleEvent>();

        /// <summary>
        /// Per-instance list whose items are set in Initialise; each item's ObjectForAction is the
        /// key stored into EventName.
        /// </summary>
        private DropDownMenuAlt<string> _eventDropDownList = new DropDownMenuAlt<string>(TextAnchor.MiddleCenter);

        [LocalVariableScraped(0U, "###Breadboards_EventInput.Attribute_EventName", "Event name", "")]
        public VarString EventName { get; set; } = new("CramFire", 64);
        [LocalVariableScraped(1U, "###Breadboards_EventInput.Attribute_NonDestructiveRead", "Read without resetting to 0", "Toggle this to allow the value of the event to increase indefinitely rather than resetting once read. Useful for knowing the total amount of damage sustained, for example.")]
        public VarBool NonDestructiveRead { get; set; } = new(false);
        [LocalSliderScraped(2U, "###Breadboards_EventInput.Attribute_SampleSpacing", "Inspection period {0}s", "The time between checks. On frames when it's not checking it will output 0. A larger period can be useful for accumulating a larger sample of events (such as damage from an explosion).", 0f, 60f, 0.1f)]
        public VarFloatClamp SampleSpacing { get; set; } = new(0f, 0f, 60f, NoLimitMode.None);

        /// <summary>
        /// Time of the last read; Run compares its Since against SampleSpacing and restarts it with
        /// Now on each read.
        /// </summary>
        private GameTime _lastCheck = new GameTime();

        /// <summary>
        /// Passed by reference to every GetValue call on the selected event.
        /// </summary>
        private long _listenerId = 0L;

        public EventInput()
        {
            Width.AlterDefault(250f);
            CreateOutput();
        }

        public override string GetString()
        {
            if (_eventNamesAndClasses.TryGetValue(EventName.Us, out IVehicleEvent evt))
                return string.Format("{0} [{1}]", evt.Name, evt.GetValue(ref _listenerId, false));

            return EventInput._locFile.Get("Return_NoEvent", "No event");
        }

        public override string DescribeOutput(int i)
        {
            return EventInput._locFile.Get("Return_Output", "The event value is output");
        }

        public override bool Run()
        {
            if (OurEvent(out IVehicleEvent listenedEvent))
            {
                // With the default spacing of 0 the read happens on every Run whose Since is not
                // negative; with 2 it happens once every 2 seconds and the runs in between output
                // 0.
                if (_lastCheck.Since >= SampleSpacing.Us)
                {
                    _lastCheck.Now();
                    // The second argument is true unless NonDestructiveRead is on, so by default
                    // each read resets the event and the next read starts again from 0.
                    AssignToOutputs(listenedEvent.GetValue(ref _listenerId, !NonDestructiveRead.Us));
                }
                else
                {
                    AssignToOutputs(0);
                }
            }
            else
            {
                AssignToOutputs(0);
            }

            return true;
        }

        public bool OurEvent(out IVehicleEvent listenedEvent)
        {
            return _eventNamesAndClasses.TryGetValue(EventName.Us, out listenedEvent);
        }

        public override void SetConstruct(MainConstruct construct)
        {
            // The base call stores the construct first, because Initialise reads
            // _construct.Events.
            base.SetConstruct(construct);
            Initialise();
        }

        private void Initialise()
        {
            // The guard makes the body run once per instance, so later SetConstruct calls don't
            // repeat Dictionary.Add with the same keys, which would throw ArgumentException.
            if (_eventNamesAndClasses.Count == 0)
            {
                PropertyInfo[] properties = _construct.Events.GetType().GetProperties();
                List<DropDownMenuAltItem<string>> dropDownItems = new List<DropDownMenuAltItem<string>>();
                // This entry's key is "None"; unless Events has a property of that name, choosing
                // it makes OurEvent fail and the output stay 0.
                dropDownItems.Add(new DropDownMenuAltItem<string>()
                    {
                        ObjectForAction = "None", Name = EventInput._locFile.Get("DropDown_NoEvent", "[No event]"), ToolTip = EventInput._locFile.Get("DropDown_NoEvent_Tip", "Disconnect this input for now")
                    });
                for (int index = 0; index < properties.Length; ++index)
                {
                    PropertyInfo propertyInfo = properties[index];
                    // Only properties whose declared type is exactly VehicleEvent or VehicleInfo
                    // are used; the test is by type equality, so every other property type,
                    // subtypes included, is skipped.
                    if (propertyInfo.PropertyType == typeof(VehicleEvent))
                    {
                        VehicleEvent vehicleEvent = (VehicleEvent)propertyInfo.GetValue((object)_construct.Events);
                        _eventNamesAndClasses.Add(propertyInfo.Name, (IVehicleEvent)vehicleEvent);
                        dropDownItems.Add(new DropDownMenuAltItem<string>()
                            {
                                ToolTip = vehicleEvent.Description, Name = "[event] " + vehicleEvent.Name, ObjectForAction = propertyInfo.Name
                            });
                    }
                    else if (propertyInfo.PropertyType == typeof(VehicleInfo))
                    {
                        VehicleInfo vehicleInfo = (VehicleInfo)propertyInfo.GetValue((object)_construct.Events);
                        _eventNamesAndClasses.Add(propertyInfo.Name, (IVehicleEvent)vehicleInfo);
                        dropDownItems.Add(new DropDownMenuAltItem<string>()
                            {
                                ToolTip = vehicleInfo.Description, Name = "[constant] " + vehicleInfo.Name, ObjectForAction = propertyInfo.Name
                            });
                    }
                }

                _eventDropDownList.SetItems(dropDownItems.ToArray());
            }
        }

        public override string DescribeOutputLink(int index)
        {
            return EventInput._locFile.Get("Return_OutputLink", "The event value");
        }

        /// <summary>
        /// Allows one to five outputs; Run passes a single value to AssignToOutputs.
        /// </summary>
        public override int MaxOutputs
            => 5;

        public override int MinOutputs
            => 1;

        public override void PopulateSegment(CircuitComponentEditorSegment segment, CircuitBoardDisplay displayer)
        {
            segment.Resize(1, 8);
            // The drop-down compares and stores the property-name key, not the displayed Name.
            segment.AddInterpretter(new DropDown<EventInput, string>(this, _eventDropDownList, (I, f) => I.EventName.Us == f, (I, f) => I.EventName.Us = f));

            SubjectiveToggle<Var<bool>> subjectiveToggle =
                segment.AddInterpretter(Quick.Toggle(this, I => "NonDestructiveRead"));

            // Hides the reset toggle when the selected entry is a constant; if no entry matches,
            // the toggle stays visible.
            subjectiveToggle.SetConditionalDisplayFunction((() =>
            {
                if (OurEvent(out IVehicleEvent listenedEvent))
                {
                    return !listenedEvent.IsAConstant;
                }

                return true;
            }));

            segment.AddInterpretter(Quick.Slider(this, I => "SampleSpacing"));
        }

        public override void PopulateStandardSegment(CircuitComponentStandardEditorSegment segment, CircuitBoardDisplay displayer)
        {
            base.PopulateStandardSegment(segment, displayer);
            CreateWidthAdjuster(segment);
        }
    }
}
