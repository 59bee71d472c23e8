/*
 * Holds the map editor's area-tab styles and panel rectangles. It derives from
 * ScriptableObjectFontSizeUpdate instead of ScriptableObject and adds no code of its own.
 */
namespace SeltaVel.ScriptableObjects
{
    using SeltaVel.Ui.Consoles.Styles;
    using UnityEngine;

    public class SO_MapEditorAreas : ScriptableObjectFontSizeUpdate
    {
        public GUIStyle STYLE_NameBox;
        public GUIStyle STYLE_DescriptionBox;
        public GUIStyle STYLE_AreaAssignBrush;
        /// <summary>
        /// All five rectangles default to 100 by 100 at the origin.
        /// </summary>
        public Rect R_AreaDisplayPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_AreaEditPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_Palette = new Rect(0f, 0f, 100f, 100f);
        public Rect R_WeatherSubscriptionPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_TeleportIconPosition = new Rect(0f, 0f, 100f, 100f);
    }
}
