// Replacement for the framework's UiDef, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Core.Interp;
using SeltaVel.PlayerProfiles;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Elements
{
	/// <summary>A HUD button: its id, look, size, selection and tip.</summary>
	public class UiDef
	{
		public readonly string Id;

		public readonly Guid Guid;

		public IToolTip ToolTip;

		public string ToolTipId;

		public readonly List<UiElementDefinition> Layers = new List<UiElementDefinition>();

		public readonly List<KeyValuePair<object, ButtonType>> LeftClickKeyPresses = new List<KeyValuePair<object, ButtonType>>();

		public Color BackgroundTint = Color.white;

		public Color ForegroundTint = Color.white;

		public Color TextTint = Color.white;

		public UiBackground BackgroundType;

		public string ButtonText = "";

		public float Width = 1f;

		public float Height = 1f;

		/// <summary>A size in pixels that replaces the usual one; -1 for none.</summary>
		public int WidthOverride = -1;

		public int HeightOverride = -1;

		public bool Selected;

		public Texture2D Texture;

		public UiDef(string id, Guid guid, IToolTip toolTip = null)
		{
			Id = id;
			Guid = guid;
			ToolTip = toolTip;
		}

		public UiDef(string id, UiElementDefinition definition, IToolTip toolTip = null)
		{
			Id = id;
			ToolTip = toolTip;
			if (definition != null)
			{
				Guid = definition.Id;
				Layers.Add(definition);
			}
		}

		public void AddLayer(UiElementDefinition layer)
		{
			Layers.Add(layer);
		}

		/// <summary>A key that works as a left click on this button (a key given again is kept once).</summary>
		public void AddLeftClickKeyPress(object key, ButtonType buttonType = ButtonType.STANDARD)
		{
			if (!LeftClickKeyPresses.Exists(k => k.Key == key))
			{
				LeftClickKeyPresses.Add(new KeyValuePair<object, ButtonType>(key, buttonType));
			}
		}

		/// <summary>The tip the button shows when it is given none.</summary>
		public IToolTip GetDefaultTip()
		{
			return ToolTip ?? new ToolTip(string.IsNullOrEmpty(ToolTipId) ? Id : ToolTipId);
		}

		/// <summary>Marks the button selected or not, and gives the button back for chained calls.</summary>
		public UiDef SetSelected(bool selected = true)
		{
			Selected = selected;
			return this;
		}

		/// <summary>Sets the button's picture; true when it now has one.</summary>
		public bool SetTexture(Texture2D texture)
		{
			Texture = texture;
			return texture != null;
		}

		public void SetToolTipId(string toolTipId)
		{
			ToolTipId = toolTipId;
		}

		public void ClearOverrides()
		{
			WidthOverride = -1;
			HeightOverride = -1;
		}

		/// <summary>
		/// Shows the button (through the engine's GUI: its picture and text, with its tip's text as the
		/// tooltip) and says how it was used: Left when clicked or one of its keys went down, else None.
		/// </summary>
		public InputType DisplayButton()
		{
			return DisplayButton((IToolTip)null);
		}

		public InputType DisplayButton(Rect rect)
		{
			return DisplayButton(null, rect);
		}

		/// <summary>Shows the button with the given tip; with none it keeps its own.</summary>
		public InputType DisplayButton(IToolTip toolTip)
		{
			if (toolTip != null)
			{
				ToolTip = toolTip;
			}
			return GUILayout.Button(Content()) || KeyDown() ? InputType.Left : InputType.None;
		}

		public InputType DisplayButton(IToolTip toolTip, Rect rect)
		{
			if (toolTip != null)
			{
				ToolTip = toolTip;
			}
			return GUI.Button(rect, Content()) || KeyDown() ? InputType.Left : InputType.None;
		}

		/// <summary>Whether one of the button's keys went down this frame, unless the game's own key reading took it already.</summary>
		private bool KeyDown()
		{
			return LeftClickKeyPresses.Exists(k => k.Key is KeyDef key && !InputWrapper.WasReadDown(key.Key) && key.IsKey());
		}

		private GUIContent Content()
		{
			return new GUIContent(ButtonText, Texture, GetDefaultTip().GetText());
		}
	}
}
