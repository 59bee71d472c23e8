/*
 * Keeps the inventory screen's layout numbers and GUIStyles in a Unity asset. Public fields are
 * serialized, but Unity does not serialize the five float auto-properties, so they hold only
 * runtime values and start at zero. OnLoaded pushes the current console font size into twenty-two
 * of the styles and registers the same update on the UI-settings event. The untouched styles, such
 * as STYLE_ColorCoord, STYLE_ManualLink, the toolbarSmall styles, tabsPanel and
 * STYLE_InventoryText, keep their asset sizes.
 */
namespace SeltaVel.ScriptableObjects
{
    using SeltaVel.Core.ResourceAccess;
    using SeltaVel.Core.Timing;
    using SeltaVel.Core.Types;
    using SeltaVel.Ui.Consoles.Styles;
    using UnityEngine;

    public class SO_Inventory : ScriptableObject, IScriptableObject
    {
        public float TabsWidthRequired { get; set; }

        public float IconAlpha = 0.5f;

        public float BottomBarHeight { get; set; }

        public float BottomBarStarts { get; set; }

        public float InfoPanelWidth { get; set; }

        public float ChecklistHeight { get; set; }

        public GUIStyle STYLE_InfoSign = new GUIStyle();

        public GUIStyle STYLE_ItemCost = new GUIStyle();

        public GUIStyle STYLE_TextAboveIcon = new GUIStyle();

        /// <summary>
        /// The defaults give a 10 by 6 arrangement, and xSep exceeds xSize by 20 just as ySep
        /// exceeds ySize by 20.
        /// </summary>
        public int xPositions = 10;

        public int yPositions = 6;

        public int xSize = 100;

        public int ySize = 90;

        public int xSep = 120;

        public int ySep = 110;

        public GUIStyle STYLE_SelectedTab = new GUIStyle();

        public GUIStyle STYLE_TabTooComplex = new GUIStyle();

        public float gridStartX = 120f;

        public float gridStartY = 30f;

        /// <summary>
        /// Integer pair, x 10 and y 600 by default.
        /// </summary>
        public Vector2i resourcePanelPosition = new Vector2i(10, 600);

        public GUIStyle STYLE_ComplexityMessage = new GUIStyle();

        /// <summary>
        /// Renaming a serialized field such as this one drops the value stored under the old name
        /// in existing assets.
        /// </summary>
        public GUIStyle STYLE_CompexityChangeButton = new GUIStyle();

        public GUIStyle STYLE_TooComplex = new GUIStyle();

        public GUIStyle STYLE_Available = new GUIStyle();

        public GUIStyle STYLE_Locked = new GUIStyle();

        public GUIStyle STYLE_Unavailable = new GUIStyle();

        public GUIStyle STYLE_MultiChoice = new GUIStyle();

        public GUIStyle STYLE_MultiChoicePrefab = new GUIStyle();

        public GUIStyle STYLE_AvailablePrefab = new GUIStyle();

        public GUIStyle STYLE_Label = new GUIStyle();

        public GUIStyle STYLE_SectionWithHeader = new GUIStyle();

        public GUIStyle STYLE_ColorCoord = new GUIStyle();

        public GUIStyle STYLE_ManualLink = new GUIStyle();

        /// <summary>
        /// None of these eleven fields has an initializer. ChangeFontSize writes to
        /// selectedButtonStyle, tabs, specialTabs, exitTab, infoPanel and helpPageButtonStyle, so
        /// the asset must supply those before OnLoaded runs.
        /// </summary>
        public GUIStyle toolbarSmall;
        public GUIStyle toolbarSmallFull;
        public GUIStyle toolbarSmallThis;
        public GUIStyle selectedButtonStyle;
        public GUIStyle tabs;
        public GUIStyle specialTabs;
        public GUIStyle exitTab;
        public GUIStyle tabsPanel;
        public GUIStyle infoPanel;
        public GUIStyle helpPageButtonStyle;
        public GUIStyle STYLE_InventoryText;

        public void OnLoaded()
        {
            this.ChangeFontSize(ConsoleStyles.Instance.FontSize);
            GameEvents.UiSettingsRedefined.RegWithEvent<UiSettings>(s => this.ChangeFontSize(s.FontSize));
        }

        /// <summary>
        /// Every listed style gets the same size with no scaling, so a setting of 14 makes all
        /// twenty-two of them 14. Add a new style here if it should follow the font setting.
        /// </summary>
        private void ChangeFontSize(int fontSize)
        {
            this.STYLE_Available.fontSize = fontSize;
            this.STYLE_AvailablePrefab.fontSize = fontSize;
            this.STYLE_Unavailable.fontSize = fontSize;
            this.STYLE_TooComplex.fontSize = fontSize;
            this.STYLE_SelectedTab.fontSize = fontSize;
            this.STYLE_TabTooComplex.fontSize = fontSize;
            this.STYLE_MultiChoicePrefab.fontSize = fontSize;
            this.STYLE_MultiChoice.fontSize = fontSize;
            this.STYLE_TextAboveIcon.fontSize = fontSize;
            this.selectedButtonStyle.fontSize = fontSize;
            this.STYLE_ItemCost.fontSize = fontSize;
            this.STYLE_InfoSign.fontSize = fontSize;
            this.infoPanel.fontSize = fontSize;
            this.helpPageButtonStyle.fontSize = fontSize;
            this.STYLE_ComplexityMessage.fontSize = fontSize;
            this.STYLE_CompexityChangeButton.fontSize = fontSize;
            this.tabs.fontSize = fontSize;
            this.STYLE_Locked.fontSize = fontSize;
            this.specialTabs.fontSize = fontSize;
            this.exitTab.fontSize = fontSize;
            this.STYLE_Label.fontSize = fontSize;
            this.STYLE_SectionWithHeader.fontSize = fontSize;
        }
    }
}
