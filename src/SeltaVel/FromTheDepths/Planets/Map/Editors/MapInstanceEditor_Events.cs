/*
 * Provides the map editor's panel for a map instance's events, drawn with Unity's immediate-mode
 * GUI. Each pass, GUIEntry draws a list of every event in InstanceSpecification.i.EventSystem,
 * then edit panels for the selected event, its selected outcome and its selected trigger. Each
 * edit panel returns early when its selection is null. Selection is held in three properties, and
 * setting SelectedEvent clears the other two. Drop-downs with fixed enum choices are built once in
 * the constructor. Fleet, objective and faction drop-downs are rebuilt from the current instance
 * in OnGuiActive, so they are snapshots taken when the panel becomes active.
 */
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Maps.Editors;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Events;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;
using SeltaVel.Ftd.Planets.Instances.VictoryConditions.Assessments;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Layouts.DropDowns;
using SeltaVel.Ui.Resources;
using SeltaVel.Ui.Tips;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Planets.Map.Editors
{
	/// <summary>
	/// The selection and one scroll position per panel are kept in fields because immediate-mode
	/// GUI redraws everything on each call and keeps no state of its own.
	/// </summary>
	public class MapInstanceEditor_Events : MapEditorSubGUI
	{
		/// <summary>
		/// Set by the static constructor, which runs before any instance constructor, so the
		/// constructor's label lookups can use it. Each Get call passes a key and an English
		/// fallback text.
		/// </summary>
		public static ILocFile _locFile;

		/// <summary>
		/// Only menus whose items never depend on instance data are built here. Menus listing
		/// fleets, objectives and factions are built in OnGuiActive instead.
		/// </summary>
		public MapInstanceEditor_Events(SO_MapEditor SO)
		{
			// _s supplies the panel rectangles. _ss is the faction-setup editor's asset and is
			// used only for its name and description text styles.
			_s = LazyLoader.MapInstanceEditor_Events.Get();
			this.SO = SO;
			_ss = LazyLoader.MapEditor_FactionSetup.Get();
			// Items appear in the order they are listed in the array.
			DDM_EventOutcomeType = new DropDownMenuAlt<EventOutcomeType>(TextAnchor.MiddleCenter);
			DDM_EventOutcomeType.SetItems(new DropDownMenuAltItem<EventOutcomeType>[]
			{
				new DropDownMenuAltItem<EventOutcomeType>
				{
					// The label key "DropDown_None" is reused for the trigger menu's None item,
					// but each menu has its own tooltip key.
					Name = _locFile.Get("DropDown_None", "None", true),
					ToolTip = _locFile.Get("DropDown_None_Tip", "No associated event", true),
					ObjectForAction = EventOutcomeType.None
				},
				new DropDownMenuAltItem<EventOutcomeType>
				{
					Name = _locFile.Get("DropDown_FleetSpawn", "Fleet Spawn", true),
					ToolTip = _locFile.Get("DropDown_FleetSpawn_Tip", "Spawn a fleet when the event triggers", true),
					ObjectForAction = EventOutcomeType.FleetSpawn
				},
				new DropDownMenuAltItem<EventOutcomeType>
				{
					Name = _locFile.Get("DropDown_DiplomacyChange", "Diplomacy Change", true),
					ToolTip = _locFile.Get("DropDown_DiplomacyChange_Tip", "Change the diplomacy between two factions", true),
					ObjectForAction = EventOutcomeType.DiplomacyChange
				}
			});
			// These two entries are only labels and tooltips. How Or and And triggers combine is
			// decided by whatever evaluates the event, not here.
			DDM_EventTriggerLogic = new DropDownMenuAlt<EventTriggerLogic>(TextAnchor.MiddleCenter);
			DDM_EventTriggerLogic.SetItems(new DropDownMenuAltItem<EventTriggerLogic>[]
			{
				new DropDownMenuAltItem<EventTriggerLogic>
				{
					Name = _locFile.Get("DropDown_Or", "Or", true),
					ToolTip = _locFile.Get("DropDown_Or_Tip", "Event will trigger regardless of other triggers if this trigger is completed.", true),
					ObjectForAction = EventTriggerLogic.Or
				},
				new DropDownMenuAltItem<EventTriggerLogic>
				{
					Name = _locFile.Get("DropDown_And", "And", true),
					ToolTip = _locFile.Get("DropDown_And_Tip", "Event will trigger only if this event and all other events are triggered", true),
					ObjectForAction = EventTriggerLogic.And
				}
			});
			// The chosen trigger type decides which extra fields Gui_EditEventTrigger shows.
			DDM_EventTriggerType = new DropDownMenuAlt<EventTriggerType>(TextAnchor.MiddleCenter);
			DDM_EventTriggerType.SetItems(new DropDownMenuAltItem<EventTriggerType>[]
			{
				new DropDownMenuAltItem<EventTriggerType>
				{
					Name = _locFile.Get("DropDown_None", "None", true),
					ToolTip = _locFile.Get("DropDown_None_Tip2", "No associated trigger", true),
					ObjectForAction = EventTriggerType.None
				},
				new DropDownMenuAltItem<EventTriggerType>
				{
					Name = _locFile.Get("DropDown_ObjectiveCompleted", "Objective Completed", true),
					ToolTip = _locFile.Get("DropDown_ObjectiveCompleted_Tip", "Trigger when an objective is completed", true),
					ObjectForAction = EventTriggerType.ObjectiveCompeted
				},
				new DropDownMenuAltItem<EventTriggerType>
				{
					Name = _locFile.Get("DropDown_War", "War between two factions", true),
					ToolTip = _locFile.Get("DropDown_War_Tip", "When war breaks out between two factions this event will trigger", true),
					ObjectForAction = EventTriggerType.WarBetweenFactions
				},
				new DropDownMenuAltItem<EventTriggerType>
				{
					Name = _locFile.Get("DropDown_RelationshipLessThan", "Relationship between two factions less than", true),
					ToolTip = _locFile.Get("DropDown_RelationshipLessThan_Tip", "When the mutual relationship between two factions is lower than the defined threshold the event will trigger", true),
					ObjectForAction = EventTriggerType.FactionRelationshipBelow
				},
				new DropDownMenuAltItem<EventTriggerType>
				{
					Name = _locFile.Get("DropDown_TimeElapsed", "Time elapsed", true),
					ToolTip = _locFile.Get("DropDown_TimeElapsed_Tip", "Triggers after a certain time has passed (time in seconds)", true),
					ObjectForAction = EventTriggerType.TimeElapsed
				}
			});
		}

		/// <summary>
		/// The panels are drawn in this order, each in its own GUILayout area. A trigger and an
		/// outcome can both be selected, so both edit panels can be open together.
		/// </summary>
		public override void GUIEntry()
		{
			Gui_ListAllEvents();
			Gui_EditEvent();
			Gui_EditEventOutcome();
			Gui_EditEventTrigger();
		}

		/// <summary>
		/// Runs each time this sub-GUI becomes active. Clearing the selection and rebuilding the
		/// menus means fleets, factions and objectives added elsewhere appear here. Changes made
		/// while this panel stays active do not appear until it is reactivated.
		/// </summary>
		public override void OnGuiActive()
		{
			// Assigning through the property also clears SelectedTrigger and SelectedOutcome.
			SelectedEvent = null;
			// The trigger editor uses Faction1 and Faction2, and the diplomacy outcome uses the
			// separate FactionOutcome1 and FactionOutcome2 instances.
			DDM_Faction1 = CommonDropDownMenus.FactionDropDown(false);
			DDM_Faction2 = CommonDropDownMenus.FactionDropDown(false);
			DDM_FactionOutcome1 = CommonDropDownMenus.FactionDropDown(false);
			DDM_FactionOutcome2 = CommonDropDownMenus.FactionDropDown(false);
			DDM_AllFleets = new DropDownMenuAlt<FactionObjectId>(TextAnchor.MiddleCenter);
			List<WorldStateFleet> fleets = InstanceSpecification.i.Factions.AllFleets();
			// The array length matches the fleet count. With no fleets, the menu gets an empty
			// item array.
			DropDownMenuAltItem<FactionObjectId>[] fleetItems = new DropDownMenuAltItem<FactionObjectId>[fleets.Count];
			for (int i = 0; i < fleets.Count; i++)
			{
				WorldStateFleet worldStateFleet = fleets[i];
				// The item's value is the fleet's Id, which the fleet-spawn outcome stores in
				// FactionObject1.
				fleetItems[i] = new DropDownMenuAltItem<FactionObjectId>
				{
					Name = worldStateFleet.Name,
					ToolTip = worldStateFleet.GetToolTip().GetText(),
					ObjectForAction = worldStateFleet.Id
				};
			}
			DDM_AllFleets.SetItems(fleetItems);
			DDM_ObjectiveToMeet = new DropDownMenuAlt<ObjectId>(TextAnchor.MiddleCenter);
			// Only partial conditions are offered as objectives. Each is assessed once here
			// against the active instance rather than on every draw.
			DropDownMenuAltItem<ObjectId>[] objectiveItems = new DropDownMenuAltItem<ObjectId>[InstanceSpecification.i.VictoryConditions.PartialConditions.Count];
			for (int j = 0; j < objectiveItems.Length; j++)
			{
				SeltaVel.Ftd.Planets.Instances.VictoryConditions.PartialCondition partialCondition = InstanceSpecification.i.VictoryConditions.PartialConditions[j];
				ConditionAssessment conditionAssessment = ConditionAssesser.AssessCondition(partialCondition.Settings, InstanceSpecification.i, AssessmentType.ActiveInstance);
				// The assessment's description serves as both the item's name and its tooltip. The
				// stored value is the condition's Id, which ends up in the trigger's Object1.
				objectiveItems[j] = new DropDownMenuAltItem<ObjectId>
				{
					Name = conditionAssessment.GetDescription(),
					ToolTip = conditionAssessment.GetDescription(),
					ObjectForAction = partialCondition.Id
				};
			}
			DDM_ObjectiveToMeet.SetItems(objectiveItems);
		}

		/// <summary>
		/// No per-tick work; everything happens in the GUI calls.
		/// </summary>
		public override void RegularUpdateEntry()
		{
		}

		public override void NotInUse()
		{
		}

		/// <summary>
		/// The setter clears trigger and outcome selection so they can never belong to another
		/// event. Otherwise the delete buttons, which remove from SelectedEvent's lists, would
		/// target the wrong list, or a null event after the event is deleted.
		/// </summary>
		private InstanceEvent SelectedEvent
		{
			get => _selectedEvent;
			set {
				_selectedEvent = value;
				SelectedTrigger = null;
				SelectedOutcome = null;
			}
		}

		/// <summary>
		/// Plain auto-properties: setting these does not cascade.
		/// </summary>
		private InstanceEventTrigger SelectedTrigger { get; set; }

		private InstanceEventOutcome SelectedOutcome { get; set; }

		private void Gui_ListAllEvents()
		{
			GUILayout.BeginArea(S.Unscale(_s.R_ListAllEventsPanel), new GUIContent(_locFile.Get("Area_AllEvents", "All Events", true)), SO.STYLE_Panel);
			_allEventsScroll = GUILayout.BeginScrollView(_allEventsScroll, new GUILayoutOption[0]);
			// The list is only read inside the loop. The add button comes after the loop, so the
			// list is not changed while it is being enumerated.
			using (List<InstanceEvent>.Enumerator enumerator = InstanceSpecification.i.EventSystem.Events.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					InstanceEvent instanceEvent = enumerator.Current;
					bool isSelected = SelectedEvent == instanceEvent;
					// A click on a row is reported through the returned bool.
					if (MapEditorGuiCommon.ObjectForSelection(instanceEvent.Name, new ToolTip(instanceEvent.Description, 200f), isSelected, false, false))
					{
						// Clicking the selected event deselects it; clicking another event selects
						// it. Either way, trigger and outcome selection are cleared.
						SelectedEvent = (isSelected ? null : instanceEvent);
					}
				}
			}
			if (MapEditorGuiCommon.NewButton(_locFile.Get("Button_AddNewEvent", "Add new event", true), new ToolTip(_locFile.Get("Button_AddNewEvent_Tip", "Add a new event to this instance", true), 200f)))
			{
				// AddNewEvent returns the event it added, and that event becomes selected.
				// Gui_EditEvent, called next in GUIEntry, then shows it.
				SelectedEvent = InstanceSpecification.i.EventSystem.AddNewEvent(new InstanceEvent());
			}
			// Each End call must pair with the Begin calls above in reverse order, or GUILayout
			// reports mismatched groups.
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}

		private void Gui_EditEvent()
		{
			// Returns before BeginArea so no Begin call is left without its End.
			if (SelectedEvent == null)
			{
				return;
			}
			GUILayout.BeginArea(S.Unscale(_s.R_EventEditPanel), new GUIContent(SelectedEvent.Name), SO.STYLE_Panel);
			_eventEditScroll = GUILayout.BeginScrollView(_eventEditScroll, new GUILayoutOption[0]);
			// The fields write their result straight back into the event on every pass, so edits
			// apply immediately with no confirm step.
			SelectedEvent.Name = GUILayout.TextField(SelectedEvent.Name, _ss.STYLE_NameBox, new GUILayoutOption[0]);
			SelectedEvent.Description = GUILayout.TextArea(SelectedEvent.Description, _ss.STYLE_DescriptionBox, new GUILayoutOption[0]);
			SelectedEvent.DisplayAMessage = GUILayout.Toggle(SelectedEvent.DisplayAMessage, _locFile.Get("Toggle_EventTriggers", "Display a message when event triggers", true), new GUILayoutOption[0]);
			// The message editors are hidden when the toggle is off, but the message data stays on
			// the event.
			if (SelectedEvent.DisplayAMessage)
			{
				MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_Customise", "Customise your message", true), new ToolTip(_locFile.Get("Display_Customise_Tip", "When the event triggers a UI will display this message to the player", true), 200f));
				MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_MainMessage", "Title and main message...", true), new ToolTip(_locFile.Get("Display_MainMessage_Tip", "Edit the title and main message sections...", true), 200f));
				SelectedEvent.MessageToDisplay.Title.ScrapableEnglish = GUILayout.TextField(SelectedEvent.MessageToDisplay.Title.ScrapableEnglish, _ss.STYLE_NameBox, new GUILayoutOption[0]);
				SelectedEvent.MessageToDisplay.Message.ScrapableEnglish = GUILayout.TextArea(SelectedEvent.MessageToDisplay.Message.ScrapableEnglish, _ss.STYLE_DescriptionBox, new GUILayoutOption[0]);
				MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_Header", "Header and paragraph...", true), new ToolTip(_locFile.Get("Display_Header_Tip", "Add further description using the header and paragraph system...", true), 200f));
				// Paragraphs are only edited inside the loop. Removing and adding happen after it,
				// so the list is not changed during enumeration.
				using (List<HeaderAndParagraph>.Enumerator enumerator = SelectedEvent.MessageToDisplay.Paragraphs.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						HeaderAndParagraph headerAndParagraph = enumerator.Current;
						headerAndParagraph.Header.ScrapableEnglish = GUILayout.TextField(headerAndParagraph.Header.ScrapableEnglish, _ss.STYLE_NameBox, new GUILayoutOption[0]);
						headerAndParagraph.Paragraph.ScrapableEnglish = GUILayout.TextArea(headerAndParagraph.Paragraph.ScrapableEnglish, _ss.STYLE_DescriptionBox, new GUILayoutOption[0]);
					}
				}
				// The Count check short-circuits, so the delete button is not drawn for an empty
				// list, where RemoveAt(Count - 1) would get index -1. With three paragraphs, index
				// 2 is removed.
				if (SelectedEvent.MessageToDisplay.Paragraphs.Count > 0 && MapEditorGuiCommon.DeleteButton(_locFile.Get("Button_Delete", "Delete last paragraph", true), new ToolTip(_locFile.Get("Button_Delete_Tip", "Permanently delete the last header and paragraph of text", true), 200f)))
				{
					SelectedEvent.MessageToDisplay.Paragraphs.RemoveAt(SelectedEvent.MessageToDisplay.Paragraphs.Count - 1);
				}
				if (MapEditorGuiCommon.NewButton(_locFile.Get("Button_Add", "Add another paragraph", true), new ToolTip(_locFile.Get("Button_Add_Tip", "Add a new header and paragraph", true), 200f)))
				{
					// A new paragraph starts with localised placeholder header and body text
					// instead of empty strings.
					HeaderAndParagraph newParagraph = new HeaderAndParagraph();
					newParagraph.Header.ScrapableEnglish = _locFile.Get("String_Header", "Header", true);
					newParagraph.Paragraph.ScrapableEnglish = _locFile.Get("String_Paragraph", "Paragraph", true);
					SelectedEvent.MessageToDisplay.Paragraphs.Add(newParagraph);
				}
			}
			MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_EventsTriggers", "Events Triggers (you can have multiple)", true), new ToolTip(_locFile.Get("Display_EventsTriggers_Tip", "Create triggers to trigger your event to happen", true), 200f));
			using (List<InstanceEventTrigger>.Enumerator triggerEnumerator = SelectedEvent.Triggers.GetEnumerator())
			{
				while (triggerEnumerator.MoveNext())
				{
					InstanceEventTrigger instanceEventTrigger = triggerEnumerator.Current;
					// Triggers are matched by reference, so two triggers with the same name are
					// still told apart.
					bool isSelected = instanceEventTrigger == SelectedTrigger;
					if (MapEditorGuiCommon.ObjectForSelection(instanceEventTrigger.GetName(), new ToolTip(instanceEventTrigger.GetName(), 200f), isSelected, false, false))
					{
						SelectedTrigger = (isSelected ? null : instanceEventTrigger);
					}
				}
			}
			if (MapEditorGuiCommon.NewButton(_locFile.Get("Button_AddAnotherTrigger", "Add another trigger", true), new ToolTip(_locFile.Get("Button_AddAnotherTrigger_Tip", "Add a trigger to cause this event to happen", true), 200f)))
			{
				// The new trigger is selected straight away, so its edit panel opens in the same
				// GUIEntry pass.
				SelectedTrigger = SelectedEvent.AddTrigger(new InstanceEventTrigger());
			}
			MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_EventsOutcomes", "Events Outcomes (you can have multiple)", true), new ToolTip(_locFile.Get("Display_EventsOutcomes_Tip", "Create outcomes that happen when the event triggers", true), 200f));
			using (List<InstanceEventOutcome>.Enumerator outcomeEnumerator = SelectedEvent.Outcomes.GetEnumerator())
			{
				while (outcomeEnumerator.MoveNext())
				{
					InstanceEventOutcome instanceEventOutcome = outcomeEnumerator.Current;
					bool isSelected = instanceEventOutcome == SelectedOutcome;
					if (MapEditorGuiCommon.ObjectForSelection(instanceEventOutcome.GetName(), new ToolTip(instanceEventOutcome.GetName(), 200f), isSelected, false, false))
					{
						SelectedOutcome = (isSelected ? null : instanceEventOutcome);
					}
				}
			}
			if (MapEditorGuiCommon.NewButton(_locFile.Get("Button_AddAnotherOutcome", "Add another outcome", true), new ToolTip(_locFile.Get("Button_AddAnotherOutcome_Tip", "Add an outcome to happen when this event triggers", true), 200f)))
			{
				// The new outcome is selected in the same way, so the outcome panel opens at once.
				SelectedOutcome = SelectedEvent.AddOutcome(new InstanceEventOutcome());
			}
			MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_Delete", "Delete your event", true), new ToolTip(_locFile.Get("Display_Delete_Tip", "Press if you're fed up with this event and want rid of it...", true), 200f));
			if (MapEditorGuiCommon.DeleteButton(_locFile.Get("Button_DeleteThisEntireEvent", "Delete this entire event", true), new ToolTip(_locFile.Get("Button_DeleteThisEntireEvent_Tip", "Permanently delete the entire event", true), 200f)))
			{
				// The event is removed from the instance first, then selection is cleared. The
				// setter also drops trigger and outcome selection, so the outcome and trigger
				// panels drawn later in this pass return early instead of using items of the
				// deleted event.
				InstanceSpecification.i.EventSystem.Events.Remove(SelectedEvent);
				SelectedEvent = null;
			}
			// These End calls still run after a deletion, keeping the Begin and End calls paired.
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}

		/// <summary>
		/// Object1, Object2 and Float1 are shared fields whose meaning depends on TriggerType.
		/// Changing the type does not clear values set under the previous type.
		/// </summary>
		private void Gui_EditEventTrigger()
		{
			if (SelectedTrigger == null)
			{
				return;
			}
			GUILayout.BeginArea(S.Unscale(_s.R_TriggerEditPanel), _locFile.Get("Area_EditTrigger", "Edit Trigger", true), SO.STYLE_Panel);
			_triggerScroll = GUILayout.BeginScrollView(_triggerScroll, new GUILayoutOption[0]);
			// List takes a predicate that marks the current choice and a callback that stores the
			// user's pick on the trigger.
			DDM_EventTriggerType.List((EventTriggerType t) => SelectedTrigger.TriggerType == t, delegate(EventTriggerType t)
			{
				SelectedTrigger.TriggerType = t;
			}, new GUILayoutOption[0]);
			DDM_EventTriggerLogic.List((EventTriggerLogic t) => SelectedTrigger.TriggerLogic == t, delegate(EventTriggerLogic t)
			{
				SelectedTrigger.TriggerLogic = t;
			}, new GUILayoutOption[0]);
			// For objective triggers, Object1 holds a partial condition's Id. For the faction
			// trigger types, Object1 and Object2 hold the two faction Ids.
			if (SelectedTrigger.TriggerType == EventTriggerType.ObjectiveCompeted)
			{
				MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_TriggerOn", "Select and objective to trigger on", true), new ToolTip(_locFile.Get("Display_TriggerOn_Tip", "Only partial objectives are selectable... but full objectives end the game so aren't much use anyway.", true), 200f));
				DDM_ObjectiveToMeet.List((ObjectId t) => SelectedTrigger.Object1 == t, delegate(ObjectId t)
				{
					SelectedTrigger.Object1 = t;
				}, new GUILayoutOption[0]);
			}
			else if (SelectedTrigger.TriggerType == EventTriggerType.FactionRelationshipBelow)
			{
				MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_SelectFactionRelationship", "Select faction relationship to trigger on...", true), new ToolTip(_locFile.Get("Display_SelectFactionRelationship_Tip", "Select the factions and the relationship value (-100 to 100).", true), 200f));
				DDM_Faction1.List((ObjectId t) => SelectedTrigger.Object1 == t, delegate(ObjectId t)
				{
					SelectedTrigger.Object1 = t;
				}, new GUILayoutOption[0]);
				DDM_Faction2.List((ObjectId t) => SelectedTrigger.Object2 == t, delegate(ObjectId t)
				{
					SelectedTrigger.Object2 = t;
				}, new GUILayoutOption[0]);
				// The minus and plus buttons step Float1 by 5, and the result is clamped to
				// -99..100. For example, 97 + 5 = 102 becomes 100, and -97 - 5 = -102 becomes -99.
				// Typed text goes through ReturnIfSuccess with 0.
				MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_RelationshipBelow", "Trigger when relationship below", true), SelectedTrigger.Float1, 0, (float t) => t - 5f, (float t) => t + 5f, (StringToNumConversion t) => t.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, -99f, 100f), delegate(float t)
				{
					SelectedTrigger.Float1 = t;
				}, new ToolTip(_locFile.Get("Option_RelationshipBelow_Tip", "Event triggers when relationship goes below this value.", true), 200f), false);
			}
			else if (SelectedTrigger.TriggerType == EventTriggerType.WarBetweenFactions)
			{
				// War triggers use only the two faction fields; Float1 is neither shown nor
				// changed.
				MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_SelectFactionWaringState", "Select faction waring state to trigger on...", true), new ToolTip(_locFile.Get("Display_SelectFactionWaringState_Tip", "Select the factions... when these factions are at war the event triggers.", true), 200f));
				DDM_Faction1.List((ObjectId t) => SelectedTrigger.Object1 == t, delegate(ObjectId t)
				{
					SelectedTrigger.Object1 = t;
				}, new GUILayoutOption[0]);
				DDM_Faction2.List((ObjectId t) => SelectedTrigger.Object2 == t, delegate(ObjectId t)
				{
					SelectedTrigger.Object2 = t;
				}, new GUILayoutOption[0]);
			}
			else if (SelectedTrigger.TriggerType == EventTriggerType.TimeElapsed)
			{
				// For time triggers, Float1 is a number of seconds clamped to 0..10000000, so 3 -
				// 5 becomes 0. Typed text goes through ReturnIfSuccess with 2.
				MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_TimePassed", "Trigger when time passed (seconds)", true), SelectedTrigger.Float1, 0, (float t) => t - 5f, (float t) => t + 5f, (StringToNumConversion t) => t.ReturnIfSuccess(2f), (float t) => Mathf.Clamp(t, 0f, 10000000f), delegate(float t)
				{
					SelectedTrigger.Float1 = t;
				}, new ToolTip(_locFile.Get("Option_TimePassed_Tip", "Event triggers when time has passed.", true), 200f), false);
			}
			// SelectedEvent is not null here, because a trigger is only selected while an event is
			// selected, and clearing the event clears the trigger.
			if (MapEditorGuiCommon.DeleteButton(_locFile.Get("Button_DeleteThisTrigger", "Delete this trigger", true), new ToolTip(_locFile.Get("Button_DeleteThisTrigger_Tip", "Permanently delete this trigger", true), 200f)))
			{
				SelectedEvent.Triggers.Remove(SelectedTrigger);
				SelectedTrigger = null;
			}
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}

		/// <summary>
		/// FleetSpawn uses FactionObject1. DiplomacyChange uses Object1, Object2 and Float1.
		/// Likelihood is edited for every outcome type, including None.
		/// </summary>
		private void Gui_EditEventOutcome()
		{
			if (SelectedOutcome == null)
			{
				return;
			}
			GUILayout.BeginArea(S.Unscale(_s.R_OutcomeEditPanel), _locFile.Get("Area_EditOutcome", "Edit Outcome", true), SO.STYLE_Panel);
			_outcomeScroll = GUILayout.BeginScrollView(_outcomeScroll, new GUILayoutOption[0]);
			DDM_EventOutcomeType.List((EventOutcomeType t) => SelectedOutcome.OutcomeType == t, delegate(EventOutcomeType t)
			{
				SelectedOutcome.OutcomeType = t;
			}, new GUILayoutOption[0]);
			if (SelectedOutcome.OutcomeType == EventOutcomeType.FleetSpawn)
			{
				MapEditorGuiCommon.DisplayHeader(_locFile.Get("Header_SpawnOnTrigger", "Select a fleet to spawn on trigger", true), new ToolTip(_locFile.Get("Display_SpawnOnTrigger_Tip", "Select a fleet to spawn on trigger. Why not set the spawn time of this fleet very high so that it only spawns on trigger?", true), 200f));
				DDM_AllFleets.List((FactionObjectId t) => SelectedOutcome.FactionObject1 == t, delegate(FactionObjectId t)
				{
					SelectedOutcome.FactionObject1 = t;
				}, new GUILayoutOption[0]);
			}
			else if (SelectedOutcome.OutcomeType == EventOutcomeType.DiplomacyChange)
			{
				DDM_FactionOutcome1.List((ObjectId t) => SelectedOutcome.Object1 == t, delegate(ObjectId t)
				{
					SelectedOutcome.Object1 = t;
				}, new GUILayoutOption[0]);
				DDM_FactionOutcome2.List((ObjectId t) => SelectedOutcome.Object2 == t, delegate(ObjectId t)
				{
					SelectedOutcome.Object2 = t;
				}, new GUILayoutOption[0]);
				// The relationship change is clamped to -200..200, wider than the trigger
				// threshold range. For example, 198 + 5 becomes 200.
				MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_RelationshipChange", "Relationship change", true), SelectedOutcome.Float1, 0, (float t) => t - 5f, (float t) => t + 5f, (StringToNumConversion t) => t.ReturnIfSuccess(0f), (float t) => Mathf.Clamp(t, -200f, 200f), delegate(float t)
				{
					SelectedOutcome.Float1 = t;
				}, new ToolTip(_locFile.Get("Option_RelationshipChange_Tip", "This change is applied to the relationship.", true), 200f), false);
			}
			// Likelihood steps by 0.05 and is clamped to 0..1, so 0.98 + 0.05 becomes 1. Typed
			// text goes through ReturnIfSuccess with 1.
			MapEditorGuiCommon.EditAttributePlusMinus(_locFile.Get("Option_LikelhoodOfHappening", "Likelhood of happening", true), SelectedOutcome.Likelihood, 2, (float t) => t - 0.05f, (float t) => t + 0.05f, (StringToNumConversion t) => t.ReturnIfSuccess(1f), (float t) => Mathf.Clamp(t, 0f, 1f), delegate(float t)
			{
				SelectedOutcome.Likelihood = t;
			}, new ToolTip(_locFile.Get("Option_LikelhoodOfHappening_Tip", "The likelihood (1 being all the time, 0 being never) of this event actually happening. Any associated event messages will only be displayed if at least one outcome actually triggers.", true), 200f), false);
			if (MapEditorGuiCommon.DeleteButton(_locFile.Get("Button_DeleteThisOutome", "Delete this outome", true), new ToolTip(_locFile.Get("Button_DeleteThisOutome_Tip", "Permanently delete this outcome", true), 200f)))
			{
				// After removal the outcome is deselected, so this panel stops drawing from the
				// next pass. The End calls below still run this pass.
				SelectedEvent.Outcomes.Remove(SelectedOutcome);
				SelectedOutcome = null;
			}
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}

		/// <summary>
		/// Runs once, before the first instance is created or any static member is used, so
		/// _locFile is ready before the constructor builds its menus.
		/// </summary>
		static MapInstanceEditor_Events()
		{
			_locFile = Loc.GetFile("Maps_MapInstanceEditor_Events");
		}

		/// <summary>
		/// Backing field for SelectedEvent. Write through the property so the trigger and outcome
		/// selection are cleared too.
		/// </summary>
		private InstanceEvent _selectedEvent = null;

		/// <summary>
		/// Scroll position of the trigger edit panel, kept across passes.
		/// </summary>
		private Vector2 _triggerScroll = Vector2.zero;

		/// <summary>
		/// Asset supplying the panel rectangles used with BeginArea.
		/// </summary>
		private SeltaVel.ScriptableObjects.SO_MapInstanceEditor_Events _s;

		/// <summary>
		/// Asset whose name and description box styles are reused for the text fields here.
		/// </summary>
		private SeltaVel.ScriptableObjects.SO_MapEditorFactionSetup _ss;

		private DropDownMenuAlt<EventOutcomeType> DDM_EventOutcomeType;

		private DropDownMenuAlt<EventTriggerType> DDM_EventTriggerType;

		private DropDownMenuAlt<EventTriggerLogic> DDM_EventTriggerLogic;

		/// <summary>
		/// Rebuilt in OnGuiActive from all fleets across the instance's factions.
		/// </summary>
		private DropDownMenuAlt<FactionObjectId> DDM_AllFleets;

		/// <summary>
		/// Rebuilt in OnGuiActive from the instance's partial victory conditions.
		/// </summary>
		private DropDownMenuAlt<ObjectId> DDM_ObjectiveToMeet;

		/// <summary>
		/// Faction choices for the faction-based triggers, stored in Object1 and Object2.
		/// </summary>
		private DropDownMenuAlt<ObjectId> DDM_Faction1;

		private DropDownMenuAlt<ObjectId> DDM_Faction2;

		/// <summary>
		/// Faction choices for diplomacy-change outcomes, kept apart from the trigger's faction
		/// menus.
		/// </summary>
		private DropDownMenuAlt<ObjectId> DDM_FactionOutcome1;

		private DropDownMenuAlt<ObjectId> DDM_FactionOutcome2;

		/// <summary>
		/// Scroll positions for the event list, event edit and outcome edit panels, each passed
		/// back into BeginScrollView on the next pass.
		/// </summary>
		private Vector2 _allEventsScroll;

		private Vector2 _eventEditScroll;

		private Vector2 _outcomeScroll;
	}
}
