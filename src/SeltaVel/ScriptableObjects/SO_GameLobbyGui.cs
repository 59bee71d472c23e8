/*
 * Holds a scroll view style and normal and selected client button styles. All three stay at the
 * console font size: OnLoaded applies it once, and ChangeFontSize applies it again on each
 * UiSettingsRedefined event.
 */
using SeltaVel.Core.ResourceAccess;
using UnityEngine;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Core.Timing;

namespace SeltaVel.ScriptableObjects
{
	public class SO_GameLobbyGui : ScriptableObject, IScriptableObject {
		public GUIStyle STYLE_ScrollView = new GUIStyle();
		public GUIStyle STYLE_ClientButton = new GUIStyle();
		public GUIStyle STYLE_ClientButtonSelected = new GUIStyle();

		public void OnLoaded()
		{
			ChangeFontSize(ConsoleStyles.Instance.FontSize);
			GameEvents.UiSettingsRedefined.RegWithEvent(s => ChangeFontSize(s.FontSize));
		}

		private void ChangeFontSize(int fontSize)
		{
			this.STYLE_ScrollView.fontSize = fontSize;
			this.STYLE_ClientButton.fontSize = fontSize;
			this.STYLE_ClientButtonSelected.fontSize = fontSize;
		}
	}
}
