// Replacement for the framework's SO_TreeView, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles.Styles;

namespace SeltaVel.Ui.Resources
{
	/// <summary>The styles of the tree view buttons.</summary>
	public class SO_TreeView : ScriptableObjectFontSizeUpdate
	{
		public GUIStyle beginCut = new GUIStyle();
		public GUIStyle endCut = new GUIStyle();
		public GUIStyle beingNewFolder = new GUIStyle();
		public GUIStyle endNewFolder = new GUIStyle();
		public GUIStyle makeNewFolder = new GUIStyle();
		public GUIStyle currentProjectButton = new GUIStyle();
		public GUIStyle currentProjectNowButton = new GUIStyle();
		public GUIStyle delete = new GUIStyle();
		public GUIStyle deleteConfirm1 = new GUIStyle();
		public GUIStyle deleteConfirm2 = new GUIStyle();
		public GUIStyle deleteConfirm3 = new GUIStyle();
		public GUIStyle deleteConfirm4 = new GUIStyle();
		public GUIStyle deleteConfirm5Final = new GUIStyle();
		public GUIStyle favouriteButton = new GUIStyle();
		public GUIStyle favouriteNowButton = new GUIStyle();
		public GUIStyle paste = new GUIStyle();
		public Texture2D pasteImage;
	}
}
