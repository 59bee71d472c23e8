/*
 * Asset holding the styles for the out-of-play repair display. They are resized from the console
 * font size on load and again on each UI settings change.
 */
using System;
using SeltaVel.Core.Help;
using SeltaVel.Ui.Consoles.Styles;
using UnityEngine;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.Timing;

namespace SeltaVel.ScriptableObjects
{
    public class SO_OutOfPlayRepairs : ScriptableObject, IScriptableObject
    {
        public GUIStyle STYLE_Heart = new GUIStyle();

        public GUIStyle STYLE_Natural = new GUIStyle();

        public GUIStyle STYLE_Energy = new GUIStyle();

        public GUIStyle STYLE_LowResourceWarning = new GUIStyle();

        public void OnLoaded()
        {
            ChangeFontSize(ConsoleStyles.Instance.FontSize);
            GameEvents.UiSettingsRedefined.RegWithEvent(s => ChangeFontSize(s.FontSize));
        }

        private void ChangeFontSize(int fontSize)
        {
            STYLE_Heart.fontSize = fontSize;
            STYLE_Natural.fontSize = fontSize;
            // Energy text is 80% of the base size but never smaller than 10: size 20 gives 16,
            // while size 10 gives 8, which is raised to 10.
            var energyFontSize = Math.Max(10, Rounding.FloatToInt(fontSize * 0.8f));
            STYLE_Energy.fontSize = energyFontSize;
            // The resource colours are set again on every size change. STYLE_LowResourceWarning is
            // never touched here.
            STYLE_Energy.normal.textColor = ResourceParameters.GetColor(enumResourceType.energy);
            STYLE_Natural.normal.textColor = ResourceParameters.GetColor(enumResourceType.material);
        }
    }
}
