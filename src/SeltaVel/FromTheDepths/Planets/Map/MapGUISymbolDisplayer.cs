/*
 * Draws IMGUI markers for resource dumps and resource zones. Each marker's game position is
 * projected either through the map camera or the main camera, and a marker off screen is skipped.
 * Markers are tinted green for the player's team and red otherwise, and hover tooltips come from
 * comparing GUI.tooltip with a key built per marker. The GUIContent and string composer are shared
 * by both methods, and the tooltip is overwritten on each call. These draw with Unity's GUI class,
 * so they run inside a GUI pass.
 */
using SeltaVel.Core;
using SeltaVel.Core.StringGarbage;
using SeltaVel.Core.Types;
using SeltaVel.Core.UiSounds;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Game.FactionInfoUi;
using SeltaVel.Ftd.Planets.Instances.Resources;
using SeltaVel.Ftd.Planets.World;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.Layouts;
using SeltaVel.Ui.Tips;
using System;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Planets.Map
{
	[Serializable]
	public class MapGUISymbolDisplayer
	{
		public SO_Map SO { get; set; }

		public MapGUISymbolDisplayer()
		{
			// When unit testing, SO is not loaded here and stays unset until assigned.
			if (!Constants.Get.IsUnitTesting)
			{
				this.SO = SeltaVel.FromTheDepths.Game.LazyLoader.Map.Get();
			}
		}

		public void GUIDisplay_ResourceDumps(WorldResourceDump RZ, bool onMap = true)
		{
			// The key comes from the integer x of the world position. It is compared with
			// GUI.tooltip below to tell whether this marker is the hovered one.
			string toolTip = this._composerInt.Make("zzDump", (int)RZ.WorldPosition.x);
			Vector2i guiPosition;
			// onMap selects a projection onto the strategic map; otherwise the main camera's
			// transformer projects to the screen. In either case an off-screen point returns
			// without drawing.
			if (onMap)
			{
				bool onScreen;
				Vector2i mapPosition = MapToWorld.GamePositionToGui(RZ.GamePosition, out onScreen);
				if (!onScreen)
				{
					return;
				}
				guiPosition = mapPosition;
			}
			else
			{
				bool onScreen;
				guiPosition = (Vector2i)Constants.Get.CamData.CameraTransformer.GameToScreen(RZ.GamePosition, out onScreen, true);
				if (!onScreen)
				{
					return;
				}
			}
			Color backgroundColor = Color.green;
			if (RZ.TeamId != GAME_STATE.MyTeam)
			{
				backgroundColor = Color.red;
			}
			else
			{
				backgroundColor = Color.green;
			}
			GUI.backgroundColor = backgroundColor;
			this._content.tooltip = toolTip;
			// The 20x20 label is centred on the projected point.
			GUI.Label(new Rect((float)(guiPosition.x - 10), (float)(guiPosition.y - 10), 20f, 20f), this._content, this.SO.STYLE_ResourceDump);
			// Resetting the colour keeps later GUI drawing from being tinted.
			GUI.backgroundColor = Color.white;
			if (GUI.tooltip == toolTip)
			{
				TipDisplayer.Instance.SetTip(new ToolTip(RZ.ParseResourceLevelsForDisplay(), 200f)
				{
					TipWidth = new ScaledSizing(360f, Dimension.X)
				});
			}
		}

		/// <summary>
		/// Draws a 70-pixel button centred on the zone. It is red unless its board section is owned
		/// by the player's team, and half-transparent grey overrides that when the zone has been
		/// merged away. A left-button double click opens the faction info UI outside the GUI stack.
		/// </summary>
		public void GUIDisplay_ResourceZone(MapResourceZone RZ, bool showResourceIcons = false)
		{
			float size = 70f;
			string text = this._composerInt.Make("RZ", (int)RZ.WorldPosition.x);
			bool onScreen;
			Vector2i guiPosition = MapToWorld.GamePositionToGui(RZ.GamePosition, out onScreen);
			if (onScreen)
			{
				Color backgroundColor = Color.white;
				if (RZ.BoardSection.FactionOwnedBy != GAME_STATE.MyTeam)
				{
					backgroundColor = Color.red;
				}
				else
				{
					backgroundColor = Color.green;
				}
				if (RZ.ZoneIsMergedOutOfExistance)
				{
					backgroundColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				}
				GUI.backgroundColor = backgroundColor;
				this._content.tooltip = text;
				if (GoodButton.Draw(new Rect((float)guiPosition.x - size / 2f, (float)guiPosition.y - size / 2f, size, size), this._content, this.SO.STYLE_ResourceZone) && Event.current.button == 0 && DoubleClicker.Clicked(RZ))
				{
					GUISoundManager.GetSingleton().PlayBeep();
					new ForceFleetFactionInfoUi(new ForceFleetFaction(RZ)).ActivateGui(GuiActivateType.IgnoreStack);
				}
				GUI.backgroundColor = Color.white;
				if (GUI.tooltip == text)
				{
					TipDisplayer.Instance.SetTip(RZ.GetToolTip());
				}
				// Hover through GoodButton also forces the tip, keyed by the same text.
				if (GoodButton.mouseOver)
				{
					TipDisplayer.Instance.ForceTip(RZ.GetToolTip(), text, false);
				}
			}
		}

		private StringComposerMultiple<int> _composerInt = new StringComposerMultiple<int>();

		private GUIContent _content = new GUIContent();
	}
}
