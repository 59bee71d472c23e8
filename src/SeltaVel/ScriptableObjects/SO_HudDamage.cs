/*
 * Holds one GUIStyle and six damage-type textures for a HUD damage display. OnLoaded sets STYLE to
 * the current console font size, then registers on the UI-settings event so STYLE's size tracks
 * later changes.
 */
namespace SeltaVel.ScriptableObjects
{
    using SeltaVel.Core.ResourceAccess;
    using SeltaVel.Core.Timing;
    using SeltaVel.Ui.Consoles.Styles;
    using UnityEngine;

    public class SO_HudDamage : ScriptableObject, IScriptableObject
    {
        public GUIStyle STYLE = new GUIStyle();
        public Texture2D AP;
        public Texture2D EXP;
        public Texture2D EMP;
        public Texture2D LASER;
        public Texture2D CRASH;
        public Texture2D PARTICLE;

        public void OnLoaded()
        {
            this.ChangeFontSize(ConsoleStyles.Instance.FontSize);
            GameEvents.UiSettingsRedefined.RegWithEvent<UiSettings>(s => this.ChangeFontSize(s.FontSize));
        }

        private void ChangeFontSize(int fontSize) => 
            this.STYLE.fontSize = fontSize;
    }
}
