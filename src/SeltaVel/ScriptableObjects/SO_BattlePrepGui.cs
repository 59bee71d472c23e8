/*
 * Keeps the GUIStyles for a battle preparation screen in step with the console font size. OnLoaded
 * applies the current ConsoleStyles size once and then subscribes to UiSettingsRedefined, so each
 * later settings change runs ChangeFontSize again with the new size. ChangeFontSize writes that
 * one size into every GUIStyle field. indexSize is a fixed Vector2 that no font change touches.
 */
using SeltaVel.Core.ResourceAccess;
using UnityEngine;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Core.Timing;

namespace SeltaVel.ScriptableObjects
{
	public class SO_BattlePrepGui : ScriptableObject, IScriptableObject 
	{
		/// <summary>
		/// Applies the current size first, so the styles match the setting even before any change
		/// event is raised; the lambda uses only FontSize from the settings object it receives.
		/// </summary>
		public void OnLoaded()
		{
			ChangeFontSize(ConsoleStyles.Instance.FontSize);
			GameEvents.UiSettingsRedefined.RegWithEvent(s => ChangeFontSize(s.FontSize));
		}

		/// <summary>
		/// Overwrites only fontSize on each style and leaves the other style settings from the
		/// asset in place; for example, a new size of 14 sets all 22 styles to 14 at once.
		/// </summary>
		private void ChangeFontSize(int fontSize)
		{
			this.STYLE_ShowFullList.fontSize = fontSize;
			this.STYLE_HideFullList.fontSize = fontSize;
			this.STYLE_ForceOrderedListPanel.fontSize = fontSize;
			this.STYLE_ScrollView.fontSize = fontSize;
			this.STYLE_UpButton.fontSize = fontSize;
			this.STYLE_IndexIcon.fontSize = fontSize;
			this.STYLE_DownButton.fontSize = fontSize;
			this.STYLE_ForceName.fontSize = fontSize;
			this.STYLE_BattleScaleText.fontSize = fontSize;

			this.STYLE_CancelBattle.fontSize = fontSize;
			this.STYLE_BeginBattle.fontSize = fontSize;

			this.STYLE_MapIndexSimple.fontSize = fontSize;
			this.STYLE_MapUpButton.fontSize = fontSize;
			this.STYLE_MapDownButton.fontSize = fontSize;

			this.STYLE_EndBattleSummaryPanel.fontSize = fontSize;
			this.STYLE_SummaryHeader.fontSize = fontSize;
			this.STYLE_SummaryText.fontSize = fontSize;
			this.STYLE_SummaryTextWarning.fontSize = fontSize;
			this.STYLE_CancelEndBattleButton.fontSize = fontSize;
			this.STYLE_EndBattleButton.fontSize = fontSize;

			this.STYLE_SpawnOrderSetterButton.fontSize = fontSize;
			this.STYLE_SpawnOrderSetterButtonCancel.fontSize = fontSize;
		}

		public GUIStyle STYLE_ShowFullList = new GUIStyle();
        public GUIStyle STYLE_HideFullList = new GUIStyle();
        public GUIStyle STYLE_ForceOrderedListPanel = new GUIStyle();
        public GUIStyle STYLE_ScrollView = new GUIStyle();
        public GUIStyle STYLE_UpButton = new GUIStyle();
        public GUIStyle STYLE_IndexIcon = new GUIStyle();
        public GUIStyle STYLE_DownButton = new GUIStyle();
        public GUIStyle STYLE_ForceName = new GUIStyle();
        public GUIStyle STYLE_BattleScaleText = new GUIStyle();

        public GUIStyle STYLE_CancelBattle = new GUIStyle();
        public GUIStyle STYLE_BeginBattle = new GUIStyle();

        public GUIStyle STYLE_MapIndexSimple = new GUIStyle();
        public GUIStyle STYLE_MapUpButton = new GUIStyle();
        public GUIStyle STYLE_MapDownButton = new GUIStyle();

        public GUIStyle STYLE_EndBattleSummaryPanel = new GUIStyle();
        public GUIStyle STYLE_SummaryHeader = new GUIStyle();
        public GUIStyle STYLE_SummaryText = new GUIStyle();
        public GUIStyle STYLE_SummaryTextWarning = new GUIStyle();

        public GUIStyle STYLE_CancelEndBattleButton = new GUIStyle();
        public GUIStyle STYLE_EndBattleButton = new GUIStyle();
        public GUIStyle STYLE_SpawnOrderSetterButton = new GUIStyle();
        public GUIStyle STYLE_SpawnOrderSetterButtonCancel = new GUIStyle();
        /// <summary>
        /// Stays at 20 by 20 (or the asset's value) when the font grows or shrinks, because
        /// ChangeFontSize does not touch it.
        /// </summary>
        public Vector2 indexSize = new Vector2(20, 20);
	}
}
