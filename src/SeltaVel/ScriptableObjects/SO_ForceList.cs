/*
 * Holds nine GUIStyles for a force list, with normal, selected, dead-blueprint and out-of-play
 * variants of the force name, plus a spacing value between fleets. OnLoaded applies the current
 * console font size and subscribes to UiSettingsRedefined, so later changes reach ChangeFontSize.
 */
using SeltaVel.Core.ResourceAccess;
using UnityEngine;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Core.Timing;

namespace SeltaVel.ScriptableObjects
{
	public class SO_ForceList : ScriptableObject, IScriptableObject 
	{
		public GUIStyle STYLE_Panel = new GUIStyle();
		public GUIStyle STYLE_FleetName = new GUIStyle();
		public GUIStyle STYLE_SelectedForceName = new GUIStyle();
		public GUIStyle STYLE_ForceName = new GUIStyle();
		public GUIStyle STYLE_Footer = new GUIStyle();
		public GUIStyle STYLE_SelectedForceName_DeadBlueprint = new GUIStyle();
		public GUIStyle STYLE_ForceName_DeadBlueprint = new GUIStyle();

		public GUIStyle STYLE_ForceName_OutOfPlay = new GUIStyle();
		public GUIStyle STYLE_SelectedForceName_OutOfPlay = new GUIStyle();
		public float SpaceBetweenFleets = 10;

		/// <summary>
		/// Reads ConsoleStyles.Instance.FontSize straight away, so that instance must be reachable
		/// when this is called.
		/// </summary>
		public void OnLoaded()
		{
			ChangeFontSize(ConsoleStyles.Instance.FontSize);
			GameEvents.UiSettingsRedefined.RegWithEvent(s => ChangeFontSize(s.FontSize));
		}

		/// <summary>
		/// Sets all nine styles to the same size; SpaceBetweenFleets is not scaled with the font.
		/// </summary>
		private void ChangeFontSize(int fontSize)
		{
			this.STYLE_Panel.fontSize = fontSize;
			this.STYLE_FleetName.fontSize = fontSize;
			this.STYLE_SelectedForceName.fontSize = fontSize;
			this.STYLE_ForceName.fontSize = fontSize;
			this.STYLE_Footer.fontSize = fontSize;
			this.STYLE_SelectedForceName_DeadBlueprint.fontSize = fontSize;
			this.STYLE_ForceName_DeadBlueprint.fontSize = fontSize;
			this.STYLE_ForceName_OutOfPlay.fontSize = fontSize;
			this.STYLE_SelectedForceName_OutOfPlay.fontSize = fontSize;
		}
	}
}
