/*
 * Holds four panel rectangles for listing events and for editing events, triggers and outcomes.
 * Each is 100 by 100 at the origin by default.
 */
namespace SeltaVel.ScriptableObjects
{
    using UnityEngine;

    public class SO_MapInstanceEditor_Events : ScriptableObject
    {
        public Rect R_OutcomeEditPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_TriggerEditPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_EventEditPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_ListAllEventsPanel = new Rect(0f, 0f, 100f, 100f);
    }
}
