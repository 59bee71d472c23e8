/*
 * Holds the styles and image size for a favourites bar. OnLoaded applies the current console font
 * size and subscribes to UiSettingsRedefined. On each change, ChangeFontSize sets eight of the
 * eleven styles to the new size.
 */
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.Timing;
using SeltaVel.Ui.Consoles.Styles;
using UnityEngine;

namespace SeltaVel.ScriptableObjects
{
	public class SO_FavouritesBar : ScriptableObject, IScriptableObject 
	{
        public GUIStyle STYLE_TypeButton = new GUIStyle();
        public GUIStyle STYLE_TypeButtonSelected = new GUIStyle();
        public GUIStyle STYLE_NoDesignWarning = new GUIStyle();
        
        public GUIStyle STYLE_FavNameAndOneLiner = new GUIStyle();
        public GUIStyle STYLE_UsageType = new GUIStyle();
        public GUIStyle STYLE_UsageTypeClosedAtTheMoment = new GUIStyle();
        public GUIStyle STYLE_Closed = new GUIStyle();

        /// <summary>
        /// STYLE_FavBox, STYLE_FavBoxOdd and STYLE_FavBoxSelected are not in ChangeFontSize, so
        /// their font size stays as saved in the asset.
        /// </summary>
        public GUIStyle STYLE_FavBox = new GUIStyle();
        public GUIStyle STYLE_FavBoxOdd = new GUIStyle();

        public GUIStyle STYLE_FavBoxSelected = new GUIStyle();
        public GUIStyle STYLE_MainPanel = new GUIStyle();

        /// <summary>
        /// 128 by 128 unless the asset stores another value; font changes leave it alone.
        /// </summary>
        public Vector2 ImageResolution = new Vector2( 128, 128 );

		public void OnLoaded()
		{
			ChangeFontSize(ConsoleStyles.Instance.FontSize);
			GameEvents.UiSettingsRedefined.RegWithEvent(s => ChangeFontSize(s.FontSize));
		}

		private void ChangeFontSize(int fontSize)
		{
			this.STYLE_TypeButton.fontSize = fontSize;
			this.STYLE_TypeButtonSelected.fontSize = fontSize;
			this.STYLE_NoDesignWarning.fontSize = fontSize;
			this.STYLE_FavNameAndOneLiner.fontSize = fontSize;
			this.STYLE_UsageType.fontSize = fontSize;
			this.STYLE_UsageTypeClosedAtTheMoment.fontSize = fontSize;
			this.STYLE_Closed.fontSize = fontSize;
			this.STYLE_MainPanel.fontSize = fontSize;
		}
	}
}
