// Replacement for the framework's SO_MapEditor, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Ui.Consoles.Styles;

namespace SeltaVel.Ui.Resources
{
	/// <summary>The styles and panel rectangles of the map editor.</summary>
	public class SO_MapEditor : ScriptableObjectFontSizeUpdate
	{
		public Rect R_CommonHeaderPanel = new Rect(0f, 0f, 100f, 100f);
		public Rect R_FullErrorPanel = new Rect(0f, 0f, 100f, 100f);
		public Rect R_GameConfigurationPanel = new Rect(0f, 0f, 100f, 100f);
		public Rect R_InstanceEditPanel = new Rect(0f, 0f, 100f, 100f);
		public Rect R_InstanceErrorPanel = new Rect(0f, 0f, 100f, 100f);
		public Rect R_InstanceSelectPanel = new Rect(0f, 0f, 100f, 100f);
		public Rect R_InstanceTabSelector = new Rect(0f, 0f, 100f, 100f);
		public Rect R_SpecificHeaderPanel = new Rect(0f, 0f, 100f, 100f);
		public Rect R_SubTabSelector = new Rect(0f, 0f, 100f, 100f);
		public Rect R_TabSelector = new Rect(0f, 0f, 100f, 100f);
		public Rect R_down = new Rect(0f, 0f, 100f, 100f);
		public Rect R_up = new Rect(0f, 0f, 100f, 100f);
		public GUIStyle STYLE_DropDownBox = new GUIStyle();
		public GUIStyle STYLE_DropDownList = new GUIStyle();
		public GUIStyle STYLE_ErrorTextH1 = new GUIStyle();
		public GUIStyle STYLE_ErrorTextH2 = new GUIStyle();
		public GUIStyle STYLE_ErrorTextH3 = new GUIStyle();
		public GUIStyle STYLE_HeadingBeforeInputBox = new GUIStyle();
		public GUIStyle STYLE_Origin = new GUIStyle();
		public GUIStyle STYLE_Panel = new GUIStyle();
		public GUIStyle STYLE_ScrollView = new GUIStyle();
		public GUIStyle STYLE_StandardButton = new GUIStyle();
		public GUIStyle STYLE_Tab = new GUIStyle();
		public GUIStyle STYLE_TabSelected = new GUIStyle();
		public GUIStyle STYLE_TabSelector = new GUIStyle();
	}
}
