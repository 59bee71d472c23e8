using SeltaVel.Ui.Tips;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
	/// <summary>
	/// The help buttons of the map editor's windows: each opens the editor help on its own page.
	/// </summary>
	public static class HelpButtons
	{
		/// <summary>
		/// Draws a button in the given place; pressing it opens the map editor help at the tab.
		/// The tip describes what the help page is about.
		/// </summary>
		public static void HelpButton(Rect rect, string label, EditorHelpTabs tab, IToolTip toolTip)
		{
			if (GUI.Button(rect, label))
			{
				MapEditorHelp.Instance.ActivateToPageFromInventory(tab);
			}
		}
	}
}
