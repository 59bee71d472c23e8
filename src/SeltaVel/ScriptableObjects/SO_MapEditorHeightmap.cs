/*
 * Holds the heightmap editor's tool and slider styles, plus palette, brush, teleport-icon and
 * settings rectangles, with no code beyond the ScriptableObjectFontSizeUpdate base.
 */
namespace SeltaVel.ScriptableObjects
{
    using SeltaVel.Ui.Consoles.Styles;
    using UnityEngine;

    public class SO_MapEditorHeightmap : ScriptableObjectFontSizeUpdate
    {
        /// <summary>
        /// Only this style has an initializer; the other eight rely on the asset to supply them.
        /// </summary>
        public GUIStyle STYLE_ShiftBaseHeight = new GUIStyle();
        public GUIStyle STYLE_EditLabel;
        public GUIStyle STYLE_RaiseLowerBaseHeight;
        public GUIStyle STYLE_RaiseLowerHeightScale;
        public GUIStyle STYLE_BiomeChange;
        public GUIStyle STYLE_EdgeMerge;
        public GUIStyle STYLE_RiverTool;
        public GUIStyle STYLE_Frequency;
        public GUIStyle STYLE_Octaves;
        public Rect R_Palette = new Rect(0f, 0f, 100f, 100f);
        public Rect R_BrushAdjust = new Rect(0f, 0f, 100f, 100f);
        public Rect R_TeleportIconPosition = new Rect(0f, 0f, 100f, 100f);
        public Rect R_SettingsPanel = new Rect(0f, 0f, 100f, 100f);
    }
}
