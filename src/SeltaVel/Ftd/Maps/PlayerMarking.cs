/*
 * Draws "You are here" and player-name labels at world positions, either on the map view or in the
 * 3D camera view. It uses IMGUI through GUI.Label, so it must run inside an OnGUI pass. Universal
 * positions are converted to frame positions and then to GUI coordinates. The rotated label is
 * drawn with the offset, size and style from SO_Map.
 */
using System;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Layouts;
using UnityEngine;
using Ftd.Planets.Factions.Players;
namespace SeltaVel.Ftd.Maps
{
	public static class PlayerMarking
	{
		
		/// <summary>
		/// Loads the localisation file and SO_Map once, before the class is first used.
		/// </summary>
		static PlayerMarking()
		{
			PlayerMarking._locFile = Loc.GetFile("Maps_PlayerMarking");
			PlayerMarking._s = LazyLoader.Map.Get();
		}

		public static void LabelMultiplayerPlayers(bool onMap)
		{
			try
			{
				// Counts only the labels actually drawn, so each label turns a further 20 degrees:
				// 0, 20, 40 and so on.
				int labelIndex = 0;
				foreach (ClientData clientData in MultiplayerManager.Instance.Players.ClientData)
				{
					if (clientData != null)
					{
						string text;
						if (clientData.IsMe)
						{
							text = PlayerMarking._locFile.Get("Label_YouAreHere", "You are here", true);
						}
						else
						{
							// Players outside the local team are skipped entirely.
							if (!(clientData.TeamInfo.FactionId == GAME_STATE.MyTeam))
							{
								continue;
							}
							text = clientData.DisplayName;
						}
						// A player without a PS gets no label and does not advance the angle.
						if (clientData.RuntimeInfo.PS != null)
						{
							PlayerMarking.LabelUniversePosition(PlanetList.MainFrame.FramePositionToUniversalPosition(clientData.RuntimeInfo.PS.MainThreadPosition), text, onMap, (float)(20 * labelIndex++));
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure is logged and swallowed, and the remaining players go unlabelled for
				// this call.
				AdvLogger.LogException("Unhandled exception in marking all player locations in a multiplayer game", ex, LogOptions.None);
			}
		}

		
		public static void LabelLocalPlayer(bool onMap)
		{
			Vector3 localPlayer_Position = StaticPlayers.GetLocalPlayer_Position();
			string label = PlayerMarking._locFile.Get("Label_YouAreHere", "You are here", true);
			PlayerMarking.LabelPosition(localPlayer_Position, label, onMap, 45f);
		}

		/// <summary>
		/// Converts the universal position into the main frame before labelling.
		/// </summary>
		public static void LabelUniversePosition(Vector3d universePosition, string label, bool onMap, float rotation = 45f)
		{
			Vector3 gamePosition = PlanetList.MainFrame.UniversalPositionToFramePosition(universePosition);
			PlayerMarking.LabelPosition(gamePosition, label, onMap, rotation);
		}

		
		public static void LabelPosition(Vector3 gamePosition, string label, bool onMap, float rotation = 45f)
		{
			Vector2i guiPosition;
			// The map view projects through MapToWorld and the camera view through the camera
			// transformer. An off-screen position draws nothing in either case.
			if (onMap)
			{
				bool isOnScreen;
				guiPosition = MapToWorld.GamePositionToGui(gamePosition, out isOnScreen);
				if (!isOnScreen)
				{
					return;
				}
			}
			else
			{
				bool isOnScreen;
				guiPosition = (Vector2i)Get.CamData.CameraTransformer.GameToScreen(gamePosition, out isOnScreen, true);
				if (!isOnScreen)
				{
					return;
				}
			}
			// The rect starts at the GUI point plus YouAreHereOffset and takes its size from
			// YouAreHereSize.
			Rect r = new Rect((float)guiPosition.x + PlayerMarking._s.YouAreHereOffset.x, (float)guiPosition.y + PlayerMarking._s.YouAreHereOffset.y, (float)PlayerMarking._s.YouAreHereSize.x, (float)PlayerMarking._s.YouAreHereSize.y);
			using (RotatedUi rotatedUi = new RotatedUi(CameraManager.GetSingleton().CameraTransformer))
			{
				// The label is drawn rotated by the negative of the given angle, inside the
				// RotatedUi scope.
				rotatedUi.RotateGuiElement(r, -rotation, delegate()
				{
					GUI.Label(r, label, PlayerMarking._s.STYLE_YouAreHere);
					return false;
				});
			}
		}

		
		public static ILocFile _locFile;

		private static SO_Map _s;
	}
}
