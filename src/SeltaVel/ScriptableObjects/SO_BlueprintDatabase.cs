/*
 * Holds four GUIStyles for a blueprint database view and keeps their font size equal to the
 * console font size. OnLoaded applies the current size and subscribes to UiSettingsRedefined, and
 * ChangeFontSize writes that size into all four styles.
 */
using SeltaVel.Core.ResourceAccess;
using UnityEngine;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Core.Timing;

namespace SeltaVel.ScriptableObjects
{
	public class SO_BlueprintDatabase : ScriptableObject, IScriptableObject {
		public GUIStyle STYLE_ScrollView = new GUIStyle();
		public GUIStyle STYLE_Heading = new GUIStyle();
		public GUIStyle STYLE_TransferOuterBox = new GUIStyle();
		public GUIStyle STYLE_Attribute = new GUIStyle();


		public void OnLoaded()
		{
			ChangeFontSize(ConsoleStyles.Instance.FontSize);
			GameEvents.UiSettingsRedefined.RegWithEvent(s => ChangeFontSize(s.FontSize));
		}

		private void ChangeFontSize(int fontSize)
		{
			this.STYLE_ScrollView.fontSize = fontSize;
			this.STYLE_Heading.fontSize = fontSize;
			this.STYLE_TransferOuterBox.fontSize = fontSize;
			this.STYLE_Attribute.fontSize = fontSize;
		}
	}
}
