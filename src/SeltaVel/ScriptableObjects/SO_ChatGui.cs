/*
 * Holds the chat window and message styles and the in-game panel area. OnLoaded and ChangeFontSize
 * keep both styles at the console font size.
 */
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Core.Timing;
using UnityEngine;

namespace SeltaVel.ScriptableObjects
{
	public class SO_ChatGui : ScriptableObject, IScriptableObject {
        public GUIStyle STLYE_Window = new GUIStyle();
        public GUIStyle STYLE_Message = new GUIStyle();
        /// <summary>
        /// Starts at x 20, y 440 and spans 600 by 340, so it reaches x 620 and y 780.
        /// </summary>
        public Rect R_InGamePanel = new Rect(20, 440, 600, 340);

		public void OnLoaded()
		{
			ChangeFontSize(ConsoleStyles.Instance.FontSize);
			GameEvents.UiSettingsRedefined.RegWithEvent(s => ChangeFontSize(s.FontSize));
		}

		private void ChangeFontSize(int fontSize)
		{
			this.STLYE_Window.fontSize = fontSize;
			this.STYLE_Message.fontSize = fontSize;
		}
	}
}
