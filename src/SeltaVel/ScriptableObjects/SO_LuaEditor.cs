/*
 * Holds rectangles and GUIStyles for a Lua editor screen: its tab panel, edit area with line
 * numbers, buttons, error area and help panels. There are no methods, so all values come from the
 * serialized asset and nothing here resizes fonts.
 */
namespace SeltaVel.ScriptableObjects
{
    using UnityEngine;

    public class SO_LuaEditor : ScriptableObject
    {
        /// <summary>
        /// Every rectangle here defaults to 100 by 100 at the origin, so real positions must be set
        /// in the asset.
        /// </summary>
        public Rect R_TabsPanel = new Rect(0f, 0f, 100f, 100f);
        public GUIStyle STYLE_TabsPanel = new GUIStyle();
        public Rect R_EditPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_ErrorPanel = new Rect(0f, 0f, 100f, 100f);
        public GUIStyle STYLE_Panel = new GUIStyle();
        public GUIStyle STYLE_EditArea = new GUIStyle();
        public GUIStyle STYLE_EditAreaLineNumbers = new GUIStyle();
        public Rect R_EditButtons = new Rect(0f, 0f, 100f, 100f);
        public GUIStyle STYLE_Button = new GUIStyle();
        public GUIStyle STYLE_ErrorArea = new GUIStyle();
        public Rect R_HelpTabsPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_HelpPanel = new Rect(0f, 0f, 100f, 100f);
        public GUIStyle STYLE_CodeSnippet = new GUIStyle();
        public GUIStyle STYLE_SimpleText = new GUIStyle();
        public GUIStyle STYLE_FunctionBox = new GUIStyle();
        public GUIStyle STYLE_FunctionName = new GUIStyle();
        public GUIStyle STYLE_InsOuts = new GUIStyle();
        public GUIStyle STYLE_Functionality = new GUIStyle();
        public GUIStyle STYLE_Heading = new GUIStyle();
        public GUIStyle STYLE_LogMessage = new GUIStyle();
    }
}
