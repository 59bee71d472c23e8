// Replacement for the framework's R_Ui, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Core.ResourceAccess;

namespace SeltaVel.Ui.Resources
{
	/// <summary>The style assets of the framework's GUIs.</summary>
	public static class R_Ui
	{
		public static ScriptableObjectLoader<SO_TreeView> SO_TreeView = new ScriptableObjectLoader<SO_TreeView>("SO_TreeView");

		public static ScriptableObjectLoader<SO_MapEditor> SO_MapEditor = new ScriptableObjectLoader<SO_MapEditor>("SO_MapEditor");

		public static ScriptableObjectLoader<GUISkin> MainStyle = new ScriptableObjectLoader<GUISkin>("MainStyle");

		public static TexLoader LoadingTextBar = new TexLoader("LoadingTextBar");
	}
}
