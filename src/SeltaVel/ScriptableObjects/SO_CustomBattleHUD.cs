/*
 * Layout values and a timer style for a custom battle HUD. OnLoaded and ChangeFontSize keep only
 * the Timer style's font size in step with the console size.
 */
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Core.Timing;
using UnityEngine;

namespace SeltaVel.ScriptableObjects
{
	public class SO_CustomBattleHUD : ScriptableObject, IScriptableObject {
        /// <summary>
        /// Plain float spacing values; the font size logic leaves these and both Rects unchanged.
        /// </summary>
        public float BorderSide = 10;
        public float SpaceBetweenTeams = 10;
        public Rect R_Timer = new Rect(0, 0, 100, 100);
        public Rect R_Team = new Rect(0, 0, 100, 100);

        public GUIStyle Timer = new GUIStyle();

		public void OnLoaded()
		{
			ChangeFontSize(ConsoleStyles.Instance.FontSize);
			GameEvents.UiSettingsRedefined.RegWithEvent(s => ChangeFontSize(s.FontSize));
		}

		private void ChangeFontSize(int fontSize)
		{
			this.Timer.fontSize = fontSize;
		}
    }
}
