/*
 * Asset holding the textures and styles for tutorial displays. OnLoaded applies the console font
 * size and repeats it on each UI settings change.
 */
using SeltaVel.Ui.Consoles.Styles;
using UnityEngine;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.Timing;

namespace SeltaVel.ScriptableObjects
{
    public class SO_TutorialObject : ScriptableObject, IScriptableObject
    {
        public float textureSize = 20f;

        public Texture2D incompleteTexture;

        public Texture2D completeTexture;

        public GUIStyle completeFont;

        public GUIStyle incompleteFont;

        public GUIStyle infoFont;

        public GUIStyle textureStyle;

        public GUIStyle panelStyle;

        public GUIStyle STYLE_Gif = new GUIStyle();

        public void OnLoaded()
        {
            ChangeFontSize(ConsoleStyles.Instance.FontSize);
            GameEvents.UiSettingsRedefined.RegWithEvent(s => ChangeFontSize(s.FontSize));
        }

        /// <summary>
        /// The styles resized here have no initializer, so the asset must supply them before
        /// OnLoaded runs. STYLE_Gif keeps its own size.
        /// </summary>
        private void ChangeFontSize(int fontSize)
        {
            completeFont.fontSize = fontSize;
            incompleteFont.fontSize = fontSize;
            infoFont.fontSize = fontSize;
            textureStyle.fontSize = fontSize;
            panelStyle.fontSize = fontSize;
        }
    }
}
