/*
 * Holds panel rectangles for the fleet tab of the map editor, covering faction and fleet
 * selection, fleet, force, order and fortress editing, help and error panels. It declares no
 * styles or code and derives from ScriptableObjectFontSizeUpdate.
 */
namespace SeltaVel.ScriptableObjects
{
    using SeltaVel.Ui.Consoles.Styles;
    using UnityEngine;

    public class SO_MapEditorFleets : ScriptableObjectFontSizeUpdate
    {
        /// <summary>
        /// Each of the twelve rectangles defaults to 100 by 100 at the origin.
        /// </summary>
        public Rect R_ThingToBuildEdit = new Rect(0f, 0f, 100f, 100f);
        public Rect R_FortressEdit = new Rect(0f, 0f, 100f, 100f);
        public Rect R_MoveRefFramePanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_FactionSelectPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_FleetSelectPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_FleetEditPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_ForceEditPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_OrderEditPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_CommonErrorPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_TeleportIconPosition = new Rect(0f, 0f, 100f, 100f);
        public Rect R_Help = new Rect(0f, 0f, 100f, 100f);
        public Rect R_NowOrdering = new Rect(0f, 0f, 100f, 100f);
    }
}
