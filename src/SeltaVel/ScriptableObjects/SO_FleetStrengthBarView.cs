/*
 * Holds the on and off styles for a fleet strength bar and works out both bar heights again from
 * the font size whenever the size changes.
 */
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Ui.Consoles.Styles;
using UnityEngine;
using SeltaVel.Core.Timing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.ScriptableObjects
{
	public class SO_FleetStrengthBarView : ScriptableObject, IScriptableObject 
	{
		public static ILocFile _locFile = Loc.GetFile("Game_FleetStrengthBarView");
		public GUIStyle STYLE_On = new GUIStyle();
        public GUIStyle STYLE_Off = new GUIStyle();
        public float MainBarHeight = 20;
        public float SecondaryBarHeight = 10;

		public void OnLoaded()
		{
			ChangeFontSize(ConsoleStyles.Instance.FontSize);
			GameEvents.UiSettingsRedefined.RegWithEvent(s => ChangeFontSize(s.FontSize));
		}

		private void ChangeFontSize(int fontSize)
		{
			this.STYLE_On.fontSize = fontSize;
			this.STYLE_Off.fontSize = fontSize;

			// Runs after fontSize is set, so the measurement of the String_Dwg text uses the new
			// size, and only STYLE_On is measured. For example, a measured height of 24 gives a
			// main bar of 24 and a secondary bar of 12, which replace the 20 and 10 defaults.
			MainBarHeight = this.STYLE_On.CalcSize(new GUIContent(_locFile.Get("String_Dwg", "DWG"))).y;
			SecondaryBarHeight = MainBarHeight / 2;
		}
	}
}
