/*
 * Holds eight serialized GUIStyles for a checklist, with separate styles for locked categories and
 * for complete and incomplete entries and their text; none of them follows the console font size.
 */
using UnityEngine;

namespace SeltaVel.ScriptableObjects
{
	public class SO_Checklist : ScriptableObject 
	{
        public GUIStyle STYLE_Category = new GUIStyle();
        public GUIStyle STYLE_CategoryLocked = new GUIStyle();
        public GUIStyle STYLE_Panel = new GUIStyle();
        public GUIStyle STYLE_Complete = new GUIStyle();
        public GUIStyle STYLE_Incomplete = new GUIStyle();
        public GUIStyle STYLE_Button = new GUIStyle();
        public GUIStyle STYLE_CompleteText = new GUIStyle();
        public GUIStyle STYLE_IncompleteText = new GUIStyle();
    }
}
