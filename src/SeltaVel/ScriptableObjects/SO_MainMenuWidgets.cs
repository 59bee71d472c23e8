/*
 * Stores the main-menu logo and three text styles. OnLoaded sizes the styles from the current
 * console font size and registers the same update on the UI-settings event.
 */
namespace SeltaVel.ScriptableObjects
{
    using SeltaVel.Core.ResourceAccess;
    using SeltaVel.Core.Timing;
    using SeltaVel.Ui.Consoles.Styles;
    using UnityEngine;

    public class SO_MainMenuWidgets : ScriptableObject, IScriptableObject
    {
        public Texture2D FtdLogo;
        public GUIStyle STYLE_Text = new GUIStyle();
        public GUIStyle STYLE_Announcements = new GUIStyle();
        public GUIStyle STYLE_Bugs = new GUIStyle();

        public void OnLoaded()
        {
            this.ChangeFontSize(ConsoleStyles.Instance.FontSize);
            GameEvents.UiSettingsRedefined.RegWithEvent<UiSettings>(s => this.ChangeFontSize(s.FontSize));
        }

        private void ChangeFontSize(int fontSize)
        {
            // Each style scales the base size by its own factor. With a base of 12 the results are
            // 24, 19 (from 19.2) and 21 (from 21.6), because the int cast drops the fraction.
            this.STYLE_Text.fontSize = fontSize * 2;
            this.STYLE_Announcements.fontSize = (int) (fontSize * 1.6f);
            this.STYLE_Bugs.fontSize = (int) (fontSize * 1.8f);
        }
    }
}
