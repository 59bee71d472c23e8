/*
 * Asset holding the GUI styles and panel rectangle for the map time controls. OnLoaded applies the
 * current console font size, then applies it again whenever UI settings are redefined, so the text
 * styles follow the setting. STYLE_Panel keeps its own font size.
 */
using SeltaVel.Ui.Consoles.Styles;
using UnityEngine;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.Timing;

namespace SeltaVel.ScriptableObjects
{
    public class SO_MapTimeManager : ScriptableObject, IScriptableObject
    {
        public GUIStyle STYLE_CurrentSpeed = new GUIStyle();

        public Rect R_Panel = new Rect(1000f, 710f, 280f, 70f);

        public GUIStyle STYLE_Panel = new GUIStyle();

        public GUIStyle STYLE_Button = new GUIStyle();

        public GUIStyle STYLE_SelectedButton = new GUIStyle();

        public GUIStyle STYLE_ButtonRed = new GUIStyle();

        public void OnLoaded()
        {
            ChangeFontSize(ConsoleStyles.Instance.FontSize);
            GameEvents.UiSettingsRedefined.RegWithEvent(s => ChangeFontSize(s.FontSize));
        }

        private void ChangeFontSize(int fontSize)
        {
            STYLE_CurrentSpeed.fontSize = fontSize;
            
            STYLE_Button.fontSize = fontSize;
            STYLE_SelectedButton.fontSize = fontSize;
            STYLE_ButtonRed.fontSize = fontSize;
        }
    }
}
