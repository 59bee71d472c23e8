/*
 * Holds eleven serialized GUIStyles for a console window, covering toggle options, the resizer,
 * separators, header, outcome and input areas, and table content. Nothing here sets their font
 * size, so they keep the values saved in the asset.
 */
using UnityEngine;

namespace SeltaVel.ScriptableObjects
{
	public class SO_ConsoleUi : ScriptableObject 
	{
        public GUIStyle STYLE_ToggleOptionSelected = new GUIStyle();
        public GUIStyle STYLE_ToggleOption = new GUIStyle();
        public GUIStyle STYLE_Resizer = new GUIStyle();
        public GUIStyle STYLE_Separator = new GUIStyle();
        public GUIStyle STYLE_ConsoleHeader = new GUIStyle();
        public GUIStyle STYLE_Outcome = new GUIStyle();
        public GUIStyle STYLE_Input = new GUIStyle();

        public GUIStyle STYLE_AvailableKeyCodes = new GUIStyle();
        public GUIStyle STYLE_TableContent = new GUIStyle();
        public GUIStyle STYLE_TableContentBar = new GUIStyle();
        public GUIStyle STYLE_ConsoleWindow = new GUIStyle();
    }
}
