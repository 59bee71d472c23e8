/*
 * Holds two panel rectangles, select and edit, for a relationships tab of the map editor. Both
 * default to 100 by 100 at the origin.
 */
namespace SeltaVel.ScriptableObjects
{
    using SeltaVel.Ui.Consoles.Styles;
    using UnityEngine;

    public class SO_MapEditorRelationships : ScriptableObjectFontSizeUpdate
    {
        public Rect R_SelectPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_EditPanel = new Rect(0f, 0f, 100f, 100f);
    }
}
