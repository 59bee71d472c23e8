/*
 * Holds three panel rectangles for a resource tab of the map editor, all defaulting to 100 by 100
 * at the origin.
 */
namespace SeltaVel.ScriptableObjects
{
    using SeltaVel.Ui.Consoles.Styles;
    using UnityEngine;

    public class SO_MapEditorResource : ScriptableObjectFontSizeUpdate
    {
        public Rect R_SelectionPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_EditPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_ControlsDescriptionPanel = new Rect(0f, 0f, 100f, 100f);
    }
}
