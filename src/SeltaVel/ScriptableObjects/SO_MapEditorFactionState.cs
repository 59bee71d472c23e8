/*
 * Stores four brush styles, plus palette, settings and error rectangles, for a faction-state map
 * editor tab, with no code beyond the ScriptableObjectFontSizeUpdate base.
 */
namespace SeltaVel.ScriptableObjects
{
    using SeltaVel.Ui.Consoles.Styles;
    using UnityEngine;

    public class SO_MapEditorFactionState : ScriptableObjectFontSizeUpdate
    {
        public GUIStyle STYLE_AreaAssignBrush;
        public GUIStyle STYLE_HistoricAssignBrush;
        public GUIStyle STYLE_StrengthAssignBrush;
        public GUIStyle STYLE_MaxStrengthAssignBrush;
        public Rect R_PaletteRect = new Rect(0f, 0f, 100f, 100f);
        public Rect R_SettingsPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_Errors = new Rect(0f, 0f, 100f, 100f);
    }
}
