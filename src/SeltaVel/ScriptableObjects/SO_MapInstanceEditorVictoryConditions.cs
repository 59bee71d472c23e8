/*
 * Holds one description style and six panel rectangles for victory-condition editing: delete,
 * full, group and partial selection, header and settings. The style has no initializer and relies
 * on the asset.
 */
namespace SeltaVel.ScriptableObjects
{
    using SeltaVel.Ui.Consoles.Styles;
    using UnityEngine;

    public class SO_MapInstanceEditorVictoryConditions : ScriptableObjectFontSizeUpdate
    {
        public GUIStyle STYLE_ConditionDescription;
        public Rect R_DeletePanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_FullSelectPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_GroupSelectPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_PartialSelectPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_HeaderEdit = new Rect(0f, 0f, 100f, 100f);
        public Rect R_SettingsEdit = new Rect(0f, 0f, 100f, 100f);
    }
}
