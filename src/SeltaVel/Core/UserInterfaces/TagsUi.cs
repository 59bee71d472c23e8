/*
 * A tag picker shown as a window. Each potential tag is a button that toggles its presence in the
 * selection list held by the base class, and selected tags are drawn green. On activation the
 * essential tag is forced into the first slot of the selection. The close button deactivates the
 * window, leaving the chosen list in the base class.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.FilesAndFolders;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core.UserInterfaces;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Layouts;
using UnityEngine;

namespace SeltaVel.Core.UserInterfaces
{
	public class TagsUi : ThrowAwayObjectGui<List<string>>
	{
		private List<string> _potentialTags;
		private string _essentialTag;
		public static ILocFile _locFile;
		static TagsUi()
		{
			// Loaded once per type and shared by all instances.
			TagsUi._locFile = SeltaVel.Localisation.Loc.GetFile("SteamClient_ModWorkshop_TagsUI");
		}
		public override void OnGui()
		{
			GUILayout.BeginArea(new Rect(40f, 40f, 1200f, 720f), TagsUi._locFile.Get("Area_TagSelector", "Tag selector", true), GUI.skin.window);
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal(new GUILayoutOption[0]);
			for (int i = 0; i < this._potentialTags.Count; i++)
			{
				GUILayout.FlexibleSpace();
				// Recomputed every frame from the selection, so a button's style follows a toggle
				// at once.
				bool isTagged = this._focus.Contains(this._potentialTags[i]);
				if (GUILayout.Button(this._potentialTags[i], (!isTagged) ? "button" : "buttongreen", new GUILayoutOption[]
				{
					GUILayout.ExpandHeight(false)
				}))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					if (isTagged)
					{
						this._focus.Remove(this._potentialTags[i]);
					}
					else
					{
						this._focus.Add(this._potentialTags[i]);
					}
				}
				// After index 5, 10, 15 and so on, the current row is closed and a new one opened.
				if (i % 5 == 0 && i != 0)
				{
					GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.BeginHorizontal(new GUILayoutOption[0]);
				}
			}
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			if (GuiCommon.DisplayCloseButton(1200))
			{
				GUISoundManager.GetSingleton().PlayBeep();
				base.DeactivateGui(GuiDeactivateType.Self);
			}
			GUILayout.EndArea();
		}
		public TagsUi(List<string> potentialTags, string essentialTag)
		{
			this._potentialTags = potentialTags;
			this._essentialTag = essentialTag;
		}
		public override void OnActivateGui()
		{
			if (this._focus.Count == 0)
			{
				this._focus.Add(this._essentialTag);
			}
			else
			{
				// An existing first entry is overwritten, not shifted; e.g. ["a","b"] with
				// essential "mod" becomes ["mod","b"].
				this._focus[0] = this._essentialTag;
			}
		}
		public override void SetGuiSettings()
		{
		}
	}
}
