/*
 * Holds the strategic map's layout numbers, GUIStyles and a reference to a separate SO_MapEditor
 * asset. There is no code, so every value either keeps the default shown or comes from the
 * serialized asset.
 */
namespace SeltaVel.ScriptableObjects
{
    using SeltaVel.Ui.Resources;
    using System.Runtime.CompilerServices;
    using UnityEngine;

    public class SO_Map : ScriptableObject
    {
        public Vector2 YouAreHereOffset;
        public Vector2 YouAreHereSize;
        public GUIStyle STYLE_YouAreHere = new GUIStyle();
        public float InfoDownBy = 500f;
        public Vector2 CoordOffset = new Vector2(0f, 0f);
        public int BoardMarkerSize = 30;
        public GUIStyle STYLE_CaptureProcess = new GUIStyle();
        public GUIStyle STYLE_Panel = new GUIStyle();
        public GUIStyle STYLE_Attribute = new GUIStyle();
        public GUIStyle STYLE_ResourceZone = new GUIStyle();
        public GUIStyle STYLE_AreaNames;
        public GUIStyle STYLE_FleetIcons;
        /// <summary>
        /// Reference to another asset; it stays null until something assigns it.
        /// </summary>
        public SO_MapEditor _Editor;
        public GUIStyle STYLE_Coords;
        public GUIStyle STYLE_Ownership;
        public GUIStyle STYLE_BattleButton = new GUIStyle();
        public GUIStyle STYLE_BattleButtonSelected = new GUIStyle();
        public GUIStyle STYLE_ReinforceButton = new GUIStyle();
        public GUIStyle STYLE_UnreinforceButton = new GUIStyle();
        /// <summary>
        /// Defaults are battleSize 30 with battleOffset 15 (half of it), reinforceSize 20 and
        /// unreinforceSize 10.
        /// </summary>
        public float battleOffset = 15f;
        public float battleSize = 30f;
        public float unreinforceSize = 10f;
        public float reinforceSize = 20f;
        public Vector2 StrategicButtonPanel = new Vector2(40f, 40f);
        public GUIStyle STYLE_ResourceDump = new GUIStyle();
    }
}
