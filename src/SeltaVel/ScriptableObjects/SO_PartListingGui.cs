/*
 * Asset holding the GUI styles for the parts list panel, its part buttons in normal, selected and
 * locked states, and its category tabs.
 */
using UnityEngine;

namespace SeltaVel.ScriptableObjects
{
    public class SO_PartListingGui : ScriptableObject
    {
        public GUIStyle STYLE_PartListingPanel = new GUIStyle();

        public GUIStyle STYLE_PartButton = new GUIStyle();

        public GUIStyle STYLE_PartButtonSelected = new GUIStyle();

        public GUIStyle STYLE_CategorySelected = new GUIStyle();

        public GUIStyle STYLE_Category = new GUIStyle();

        public GUIStyle STYLE_PartButtonLocked = new GUIStyle();
    }
}
