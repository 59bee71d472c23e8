/*
 * Holds styles and panel rectangles for the faction-setup part of the map editor, covering faction
 * selection, settings, design selection and editing, error panels and art. It derives from
 * ScriptableObjectFontSizeUpdate and has no code, so the layout comes from the serialized asset.
 */
namespace SeltaVel.ScriptableObjects
{
    using SeltaVel.Ui.Consoles.Styles;
    using UnityEngine;

    public class SO_MapEditorFactionSetup : ScriptableObjectFontSizeUpdate
    {
        /// <summary>
        /// None of these five styles has an initializer, so they rely on the asset to supply them.
        /// </summary>
        public GUIStyle STYLE_Texture;
        public GUIStyle STYLE_AbbrevNameBox;
        public GUIStyle STYLE_NameBox;
        public GUIStyle STYLE_DescriptionBox;
        public GUIStyle STYLE_TypeHeader;
        public Rect R_MergingOptions = new Rect(0f, 0f, 100f, 100f);
        public Rect R_DesignErrorPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_GenericFleetSubscriptionPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_AllDesignsErrorPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_FactionSelect = new Rect(0f, 0f, 100f, 100f);
        public Rect R_CommonSettings_Designs_Panel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_TabSelect = new Rect(0f, 0f, 100f, 100f);
        public Rect R_FactionSettingsPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_DesignSelectPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_DesignEditPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_ArtPanel = new Rect(0f, 0f, 100f, 100f);
        public Rect R_GenericFleetSelectPanel = new Rect(0f, 0f, 100f, 100f);
    }
}
