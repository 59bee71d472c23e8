/*
 * Holds rectangles for the settings tab of the map editor, with no code beyond the
 * ScriptableObjectFontSizeUpdate base.
 */
namespace SeltaVel.ScriptableObjects
{
    using SeltaVel.Ui.Consoles.Styles;
    using UnityEngine;

    public class SO_MapEditorSettings : ScriptableObjectFontSizeUpdate
    {
        public Rect R_GameConfigurationPanel = new Rect(0f, 0f, 100f, 100f);
        /// <summary>
        /// These three edit areas default to x 20, y 20. R_NameAndDescription below starts with
        /// zero width and height.
        /// </summary>
        public Rect R_WorldDimensionsEditArea = new Rect(20f, 20f, 100f, 100f);
        public Rect R_OtherDimensionsEditArea = new Rect(20f, 20f, 100f, 100f);
        public Rect R_PhysicsEditArea = new Rect(20f, 20f, 100f, 100f);
        public Rect R_NameAndDescription = new Rect(0f, 0f, 0f, 0f);
        public Rect R_Help = new Rect(0f, 0f, 100f, 100f);
    }
}
