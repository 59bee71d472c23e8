/*
 * Asset holding the number label and wand cursor styles for spawn order setting. Both take the
 * console font size on load and update on each UI settings change.
 */
using SeltaVel.Ui.Consoles.Styles;
using UnityEngine;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.Timing;

namespace SeltaVel.ScriptableObjects
{
    public class SO_SpawnOrderSetter : ScriptableObject, IScriptableObject
    {
        public GUIStyle STYLE_NumberLabel = new GUIStyle();

        public GUIStyle STYLE_WandMouse = new GUIStyle();

        public void OnLoaded()
        {
            ChangeFontSize(ConsoleStyles.Instance.FontSize);
            GameEvents.UiSettingsRedefined.RegWithEvent(s => ChangeFontSize(s.FontSize));
        }

        private void ChangeFontSize(int fontSize)
        {
            STYLE_NumberLabel.fontSize = fontSize;
            STYLE_WandMouse.fontSize = fontSize;
        }
    }
}
