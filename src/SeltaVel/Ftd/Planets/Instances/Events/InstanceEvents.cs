/*
 * Holds the saved data for scripted events in a planet instance. Each InstanceEvent carries editor
 * text, a list of triggers, a list of outcomes, an optional message and a Triggered flag, and
 * InstanceEvents holds the list of events. Every level has a DeepCopy that builds new objects and
 * copies child lists item by item, so a copy shares no lists with its source. Before a planet is
 * saved, InstanceEvents.RemoveAllPersonalDataWhenSavingPlanet walks every event and resets its
 * Triggered flag.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Id;
using SeltaVel.Core.Text;

namespace SeltaVel.Ftd.Planets.Instances.Events
{
    [Serializable]
    public class InstanceEvent
    {
        /// <summary>
        /// DeepCopy does not carry this over, so every copy gets a new Guid from this initializer.
        /// </summary>
        public Guid Identifier { get; set; } = Guid.NewGuid();
        public string Name { get; set; } = "Name for Editor";
        public string Description { get; set; } = "Tooltip Editor Description";
        
        public List<InstanceEventTrigger> Triggers { get; set; } = new List<InstanceEventTrigger>();
        public List<InstanceEventOutcome> Outcomes { get; set; } = new List<InstanceEventOutcome>();
        public EventText MessageToDisplay { get; set; } = new EventText();
        /// <summary>
        /// This is runtime state. DeepCopy carries it over, but
        /// RemoveAllPersonalDataWhenSavingPlanet sets it back to false before saving.
        /// </summary>
        public bool Triggered { get; set; }
        public bool DisplayAMessage { get; set; }

        public InstanceEvent DeepCopy()
        {
            // Triggered is copied, so a copy taken during play keeps the fired state until the
            // save reset clears it.
            var copy = new InstanceEvent
            {
                Name = Name,
                Description = Description,
                MessageToDisplay = MessageToDisplay.DeepCopy(),
                DisplayAMessage = DisplayAMessage,
                Triggered = Triggered
            };
            // Each trigger and outcome is copied through its own DeepCopy, so changes to the
            // copy's lists or items do not reach the source.
            Triggers.ForEach(t=>copy.Triggers.Add(t.DeepCopy()));
            Outcomes.ForEach(t=>copy.Outcomes.Add(t.DeepCopy()));
            return copy;
        }

        /// <summary>
        /// Appends the argument as given and returns that same instance so the caller can keep
        /// setting it up. No duplicate or null check is made, so the same trigger added twice is
        /// held twice.
        /// </summary>
        public InstanceEventTrigger AddTrigger(InstanceEventTrigger newTrigger)
        {
            Triggers.Add(newTrigger);
            return newTrigger;
        }
        
        public InstanceEventOutcome AddOutcome(InstanceEventOutcome newOutcome)
        {
            Outcomes.Add(newOutcome);
            return newOutcome;
        }

        public void RemoveAllPersonalDataWhenSavingPlanet()
        {
            Triggered = false;
        }
    }

    [Serializable]
    public class InstanceEventOutcome
    {
        /// <summary>
        /// A new outcome has no type, no linked objects, a Float1 of zero and a Likelihood of 1.
        /// </summary>
        public InstanceEventOutcome()
        {
            OutcomeType = EventOutcomeType.None;
            FactionObject1 = FactionObjectId.NoLinkage;
            Object1 = ObjectId.NoLinkage;
            Object2 = ObjectId.NoLinkage;
            Float1 = 0;
            Likelihood = 1f;
        }

        public string GetName()
        {
            return "Code not written yet";
        }

        public EventOutcomeType OutcomeType { get; set; }
        public FactionObjectId FactionObject1 { get;set; }
        public ObjectId Object1 { get; set; }
        public ObjectId Object2 { get; set; }
        public float Float1 { get; set; }
        public float Likelihood { get; set; }

        public InstanceEventOutcome DeepCopy()
        {
            return new InstanceEventOutcome()
            {
                OutcomeType = OutcomeType,
                FactionObject1 = FactionObject1,
                Object1 = Object1,
                Object2 = Object2,
                Float1 = Float1,
                Likelihood = Likelihood
            };
        }
    }

    [Serializable]
    public class InstanceEventTrigger
    {
        /// <summary>
        /// A new trigger has no type, Or logic and no linked objects. ConditionMet stays false
        /// until something sets it.
        /// </summary>
        public InstanceEventTrigger()
        {
            TriggerType = EventTriggerType.None;
            TriggerLogic = EventTriggerLogic.Or;
            Object1 = ObjectId.NoLinkage;
            Object2 = ObjectId.NoLinkage;
        }

        public string GetName()
        {
            return "Code not written yet";
        }

        public bool ConditionMet { get; set; }
        public ObjectId Object1 { get; set; }
        public ObjectId Object2 { get; set; }
        public float Float1 { get; set; }

        public EventTriggerType TriggerType { get; set; }
        public EventTriggerLogic TriggerLogic { get; set; }

        /// <summary>
        /// ConditionMet is not copied, so the copy starts with it false whatever the source holds.
        /// </summary>
        public InstanceEventTrigger DeepCopy()
        {
            return new InstanceEventTrigger()
            {
                TriggerType = TriggerType,
                TriggerLogic = TriggerLogic,
                Object1 = Object1,
                Object2 = Object2,
                Float1 = Float1
            };
        }
    }

    [Serializable]
    public class InstanceEvents
    {
        public List<InstanceEvent> Events { get; set; }

        public InstanceEvents()
        {
            Events = new List<InstanceEvent>();
        }
        
        public InstanceEvents DeepCopy()
        {
            var copy = new InstanceEvents();
            // Each event goes through its own DeepCopy, so each copied event also gets a new
            // Identifier.
            Events.ForEach(t=>copy.AddNewEvent(t.DeepCopy()));
            return copy;
        }

        public InstanceEvent AddNewEvent(InstanceEvent newEvent)
        {
            Events.Add(newEvent);
            return newEvent;
        }

        /// <summary>
        /// Runs the per-event reset on every event in the list.
        /// </summary>
        public void RemoveAllPersonalDataWhenSavingPlanet()
        {
            Events.ForEach(t=>t.RemoveAllPersonalDataWhenSavingPlanet());
        }
    }
}
