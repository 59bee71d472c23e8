/*
 * Draws the battle preparation screen. It shows a settings panel with a battle-size slider and
 * begin/cancel buttons, numbered labels over the player's forces that mark spawn order and
 * first-wave membership, and buttons to add enemy or friendly fleets to the battle or remove
 * friendly ones. It also draws a fleet strength bar and a toggle for the spawn-order setter. While
 * a SpawnOrderSetter exists, the overlay labels and the add/remove buttons are hidden, its
 * GUIEntry runs on each GUI pass, and ConstantUpdate discards it once its Update returns true.
 * Changes go through BattleOrchestratorSync and SettingsChangeSync. OnOtherFactionBeginsFight
 * stops building and opens the world map on the fight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.StringGarbage;
using SeltaVel.Core.Types;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.FromTheDepths.Game.UserInterfaces;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.Ftd.Avatar.Build;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Displayer.Types;
using SeltaVel.Ui.HudSystem;
using SeltaVel.Ui.Tips;
using UnityEngine;
using UiSounds = SeltaVel.Core.UiSounds;

namespace SeltaVel.FromTheDepths.Game.Battle
{
	public class BattleOrchestratorPrepGui : PrepGuiBase
	{
		public static ILocFile _locFile;

		private readonly SO_BattlePrepGui _s;

		/// <summary>
		/// Non-null only while spawn-order setting mode is active. The toggle button,
		/// ConstantUpdate and the setter's own Update result all switch it on or off.
		/// </summary>
		private SpawnOrderSetter _spawnOrderSetter = null;

		private readonly FleetStrengthBarView _barView = null;

		private BattleForce _team = null;

		private readonly SizeRequiredFinder _settingsSizeFinder;

		private readonly StringComposerMultiple<int> _stringComposer = new StringComposerMultiple<int>();

		private readonly GUIContent _spawnOrderSetterGuiContent = null;

		/// <summary>
		/// Saved during the GUI pass because ConstantUpdate has no onMap argument of its own and
		/// passes this value to the setter.
		/// </summary>
		private bool _displayingOnMap;

		static BattleOrchestratorPrepGui()
		{
			BattleOrchestratorPrepGui._locFile = Loc.GetFile("Game_BattleOrchestration_PrepGUI");
		}

		public BattleOrchestratorPrepGui(BattleOrchestrator B) : base(B)
		{
			this._spawnOrderSetterGuiContent = new GUIContent("", "spawnOrder");
			this._s = LazyLoader.PrepGui.Get();
			// The bar width is fixed at 30% of the screen width as it was when this object was
			// built.
			this._barView = new FleetStrengthBarView(ConsoleStyles.Instance.RimPlusBorderPixels, (float)Screen.width * 0.3f, true);
			// Measures the battle-size label in its style. Gui_Settings uses the resulting width,
			// and 5.5 times the height, for the settings panel.
			this._settingsSizeFinder = new SizeRequiredFinder(this._s.STYLE_BattleScaleText, new GUIContent(BattleOrchestratorPrepGui._locFile.Get("GUI_BattleSize", "Battle size (adjust using slider)", true)))
			{
				XFactor = 1.2f
			};
		}

		public override void GUIEntry(bool onMap)
		{
			this._displayingOnMap = onMap;
			// Re-read on every pass, so Gui_Overlay always labels the current player team, or
			// nothing if there is none.
			this._team = base.B.BattleForceManager.PlayerTeam;
			if (this._spawnOrderSetter == null)
			{
				this.Gui_Overlay(onMap);
			}
			// Drawn before the spawn-order button, whose position is taken from the rectangle this
			// returns.
			Rect settingsRect = this.Gui_Settings();
			if (this._spawnOrderSetter == null)
			{
				this.Gui_AllowInclusionOfMoreFleets(onMap);
			}
			this._barView.DrawYourself();
			this.Gui_DrawSpawnOrderSetter(settingsRect, onMap);
		}

		public override void OnOtherFactionBeginsFight(Vector3 gp)
		{
			// Build mode is stopped only when it is active.
			if (!cBuild.GetSingleton().IsInactive())
			{
				cBuild.GetSingleton().ForceStopBuild();
			}
			// The map is opened and centred only when neither the map nor the fleet control menu
			// is already open, so a player already in one of them keeps their view.
			if (!((GuiAbstractBase)WorldMap.Instance).MenuActive && !FleetControlGUI.Instance.MenuActive)
			{
				((GuiAbstractBase)WorldMap.Instance).ActivateGui(GuiActivateType.Toggle);
				MapCameraControl.Instance.CentreOnGameWorldPosition(gp);
			}
		}

		public void Gui_DrawSpawnOrderSetter(Rect settingsRect, bool onMap)
		{
			// Turns the panel rectangle into a square as tall as the panel, placed just to its
			// left. For example, a panel at x 1500 with height 200 gives a 200 by 200 button at x
			// 1300.
			settingsRect.width = settingsRect.height;
			settingsRect.x -= settingsRect.width;
			if (this._spawnOrderSetter != null)
			{
				if (GUI.Button(settingsRect, this._spawnOrderSetterGuiContent, this._s.STYLE_SpawnOrderSetterButtonCancel))
				{
					UiSounds.GUISoundManager.GetSingleton().PlayBeep(null);
					// Clearing the setter ends the mode. Its effects so far are not undone here.
					this._spawnOrderSetter = null;
				}
			}
			else if (GUI.Button(settingsRect, this._spawnOrderSetterGuiContent, this._s.STYLE_SpawnOrderSetterButton))
			{
				UiSounds.GUISoundManager.GetSingleton().PlayBeep(null);
				this._spawnOrderSetter = new SpawnOrderSetter();
			}
			if (GUI.tooltip == "spawnOrder")
			{
				if (this._spawnOrderSetter == null)
				{
					TipDisplayer.Instance.SetTip(new ToolTip(BattleOrchestratorPrepGui._locFile.Get("Tip_UseThisMagicWand", "Use this magic wand to set the spawn order quickly! Once you click it each subsequent click will set the first, second, third, forth, etc force to spawn in the battle. Right click to cancel at any time.", true), 200f));
				}
				else
				{
					TipDisplayer.Instance.SetTip(new ToolTip(BattleOrchestratorPrepGui._locFile.Get("Tip_SpawnOrderSetting", "Cancel the spawn order setting- your changes so far will be kept. Right click also cancels.", true), 200f));
				}
			}
			if (this._spawnOrderSetter != null)
			{
				// Runs in the same pass as the toggle, so a newly created setter draws
				// immediately.
				this._spawnOrderSetter.GUIEntry(onMap);
			}
		}

		private void Gui_AllowInclusionOfMoreFleets(bool onMap)
		{
			// With no player team there is no battle group to measure distances against, so no add
			// or remove buttons are drawn.
			if (base.B.BattleForceManager.PlayerTeam == null)
			{
				return;
			}
			// The first sequence covers every fleet in the battle on all sides; the second covers
			// only the player's team. Both are lazy casts, re-read on each Contains, Count or
			// distance call.
			IEnumerable<Fleet> otherFleetsAtTarget = base.B.BattleForceManager.AllFleets().Cast<Fleet>();
			IEnumerable<Fleet> battleFleets = base.B.BattleForceManager.PlayerTeam.Fleets.Cast<Fleet>();
			SO_Map mapStyles = LazyLoader.Map.Get();
			for (int i = 0; i < FleetManager.Instance.GetNumberOfFleets(); i++)
			{
				Fleet fleet = FleetManager.Instance.GetFleet(i);
				if (fleet.Visible)
				{
					if (!fleet.IsDeadBlueprintFleet())
					{
						Vector2i guiPosition = default(Vector2i);
						if (onMap)
						{
							bool isOnScreen;
							guiPosition = MapToWorld.GamePositionToGui(fleet.CurrentPosition, out isOnScreen);
							if (!isOnScreen)
							{
								continue;
							}
						}
						else
						{
							bool isOnScreen;
							guiPosition = (Vector2i)Constants.Get.CamData.CameraTransformer.GameToScreen(fleet.CurrentPosition, out isOnScreen, true);
							if (!isOnScreen)
							{
								continue;
							}
						}
						// Enemy fleets not yet in the battle get an add button when the helper
						// measures them within 5000 of the player's battle fleets.
						if (fleet.FactionId != GAME_STATE.MyTeam && GAME_STATE.AttackLogic(GAME_STATE.MyTeam, fleet.FactionId))
						{
							if (!otherFleetsAtTarget.Contains(fleet))
							{
								if (FleetHelper.GreatestDistanceBetweenFleets(battleFleets, fleet) <= 5000f)
								{
									Rect position = new Rect((float)guiPosition.x + mapStyles.battleOffset, (float)guiPosition.y - mapStyles.battleOffset, mapStyles.battleSize, mapStyles.battleSize);
									if (GUI.Button(position, new GUIContent("", "b" + fleet.Id.ToString()), mapStyles.STYLE_BattleButton))
									{
										UiSounds.GUISoundManager.GetSingleton().PlayBeep(null);
										BattleOrchestratorSync.Instance.AddFleetToBattle(fleet);
									}
									if (GUI.tooltip == "b" + fleet.Id.ToString())
									{
										TipDisplayer.Instance.SetTip(new ToolTip(BattleOrchestratorPrepGui._locFile.Get("Tip_AddThisFleet", "Add this fleet to the list of fleets you're attacking", true), 200f));
									}
								}
							}
						}
						// Friendly fleets not yet in the battle get a reinforce button when they
						// are within 5000 of the battle's fleets. Friendly fleets already in it
						// get a remove button.
						if (fleet.FactionId == GAME_STATE.MyTeam)
						{
							if (!otherFleetsAtTarget.Contains(fleet))
							{
								if (FleetHelper.GreatestDistanceBetweenFleets(otherFleetsAtTarget, fleet) <= 5000f)
								{
									// Unlike the attack button, this one is centred on the offset
									// point. For example, with a fleet at (400, 300), battleOffset
									// 10 and reinforceSize 20, the rectangle is (400, 280, 20,
									// 20).
									Rect reinforceButtonRect = new Rect((float)guiPosition.x + mapStyles.battleOffset - mapStyles.reinforceSize / 2f, (float)guiPosition.y - mapStyles.battleOffset - mapStyles.reinforceSize / 2f, mapStyles.reinforceSize, mapStyles.reinforceSize);
									if (GUI.Button(reinforceButtonRect, new GUIContent("", "b" + fleet.Id.ToString()), mapStyles.STYLE_ReinforceButton))
									{
										UiSounds.GUISoundManager.GetSingleton().PlayBeep(null);
										BattleOrchestratorSync.Instance.AddFleetToBattle(fleet);
									}
									if (GUI.tooltip == "b" + fleet.Id.ToString())
									{
										ProTip toolTip = fleet.GetToolTip();
										toolTip.Add(Position.Top, BattleOrchestratorPrepGui._locFile.Get("Tip_AddThisFriendlyFleet", "Add this friendly fleet to the battle", true));
										TipDisplayer.Instance.SetTip(toolTip);
									}
								}
							}
							else if (battleFleets.Count<Fleet>() > 1)
							{
								Rect unreinforceButtonRect = new Rect((float)guiPosition.x + mapStyles.battleOffset - mapStyles.unreinforceSize / 2f, (float)guiPosition.y - mapStyles.battleOffset - mapStyles.unreinforceSize / 2f, mapStyles.unreinforceSize, mapStyles.unreinforceSize);
								if (GUI.Button(unreinforceButtonRect, new GUIContent("", "b" + fleet.Id.ToString()), mapStyles.STYLE_UnreinforceButton))
								{
									UiSounds.GUISoundManager.GetSingleton().PlayBeep(null);
									BattleOrchestratorSync.Instance.RemoveFleetFromBattle(fleet);
								}
								if (GUI.tooltip == "b" + fleet.Id.ToString())
								{
									TipDisplayer.Instance.SetTip(new ToolTip(BattleOrchestratorPrepGui._locFile.Get("Tip_RemoveThisFriendlyFleet", "Remove this friendly fleet from the battle", true), 200f));
								}
							}
						}
					}
				}
			}
		}

		public override void ConstantUpdate()
		{
			base.ConstantUpdate();
			if (this._spawnOrderSetter != null)
			{
				if (this._spawnOrderSetter.Update(this._displayingOnMap))
				{
					this._spawnOrderSetter = null;
				}
			}
		}

		public void Gui_Overlay(bool onMap)
		{
			if (this._team == null)
			{
				return;
			}
			// The order of OrderedForces is the spawn order, and labels show it from 1 rather than
			// 0.
			for (int i = 0; i < this._team.OrderedForces.Count; i++)
			{
				IBattleForce battleForce = this._team.OrderedForces[i];
				Vector2 labelPosition = default(Vector2);
				// A fixed game-space offset, so the label sits beside the force instead of on top
				// of it.
				Vector3 v = new Vector3(20f, 0f, -20f);
				if (onMap)
				{
					bool isOnScreen;
					labelPosition = (Vector2)MapToWorld.GamePositionToGui(battleForce.GetGamePositionOfForce() + v, out isOnScreen);
					if (!isOnScreen)
					{
						continue;
					}
				}
				else
				{
					bool isOnScreen;
					labelPosition = Constants.Get.CamData.CameraTransformer.GameToScreen(battleForce.GetGamePositionOfForce() + v, out isOnScreen, true);
					if (!isOnScreen)
					{
						continue;
					}
				}
				Rect position = new Rect(labelPosition.x - this._s.indexSize.x / 2f, labelPosition.y - this._s.indexSize.y / 2f, this._s.indexSize.x, this._s.indexSize.y);
				// Produces keys such as "2w", so each label's hover is told apart from the others
				// and from the "b" fleet keys.
				string tooltipKey = this._stringComposer.Make<int>("{0}w", i);
				// Forces in the same spawn group as the first force are in the first wave and get
				// an asterisk, for example "3*" for index 2.
				if (this._team.IsInSameSpawnGroup(0, i))
				{
					string indexLabel = this._stringComposer.Make<int>("{0}*", i + 1);
					GUI.Label(position, new GUIContent(indexLabel, tooltipKey), this._s.STYLE_MapIndexSimple);
					if (GUI.tooltip == tooltipKey)
					{
						TipDisplayer.Instance.SetTip(battleForce.GetToolTip().Add(Position.Top, BattleOrchestratorPrepGui._locFile.Get("Tip_ManyForcesSpawnIn", "This force <<will>> spawn in the first wave of battle. Increasing or decreasing the battle size will change how many forces spawn in the first wave.", true)));
					}
				}
				else
				{
					GUI.Label(position, new GUIContent((i + 1).ToString(), tooltipKey), this._s.STYLE_MapIndexSimple);
					if (GUI.tooltip == tooltipKey)
					{
						TipDisplayer.Instance.SetTip(battleForce.GetToolTip().Add(Position.Top, BattleOrchestratorPrepGui._locFile.Get("Tip_FirstWaveOfBattle", "This force will <!not!> spawn in the first wave of battle. Increase the battle size or change the spawn order to include it.", true)));
					}
				}
				// Restores the default background colour after each label.
				GUI.backgroundColor = Color.white;
			}
		}

		private Rect Gui_Settings()
		{
			float width;
			float height;
			this._settingsSizeFinder.FindSizes(out width, out height);
			// Anchored at the top right, with room for 5.5 label heights to hold the label,
			// slider, value and buttons.
			Rect rect = ConsoleStyles.Instance.GetRect(RectPosition.TopRight, width, height * 5.5f);
			GUILayout.BeginArea(rect, new GUIContent("", "settings"), this._s.STYLE_ForceOrderedListPanel);
			float maxBattlePoints = base.B.BattleForceManager.TotalForcePoints();
			// The slider's upper end is the total force points of the battle, capped at 200000.
			maxBattlePoints = Mathf.Min(maxBattlePoints, 200000f);
			GUILayout.Label(BattleOrchestratorPrepGui._locFile.Get("Label_BattleSize", "Battle size (adjust using slider)", true), this._s.STYLE_BattleScaleText, new GUILayoutOption[0]);
			// The lower end is the smaller of 10000 and half the maximum. For example, a total of
			// 15000 gives a range of 7500 to 15000, and a total of 500000 gives 10000 to 200000.
			// The slider value is sent through SettingsChangeSync on every pass, even when
			// unchanged.
			SettingsChangeSync.ChangeAllowableBattlePoints(GUILayout.HorizontalSlider(InstanceSpecification.i.Header.CommonSettings.AllowableBattlePoints, Mathf.Min(10000f, maxBattlePoints / 2f), maxBattlePoints, new GUILayoutOption[0]));
			// Shows the allowed points divided by 1000 in k m³ units.
			GUILayout.Label(BattleOrchestratorPrepGui._locFile.Format("Label_M3", "{0}k m³", new object[]
			{
				Rounding.R1(InstanceSpecification.i.Header.CommonSettings.AllowableBattlePoints / 1000f)
			}), this._s.STYLE_BattleScaleText, new GUILayoutOption[0]);
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal(new GUILayoutOption[0]);
			if (GUILayout.Button(BattleOrchestratorPrepGui._locFile.Get("Button_BeginBattle", "Begin battle", true), this._s.STYLE_BeginBattle, new GUILayoutOption[0]))
			{
				UiSounds.GUISoundManager.GetSingleton().PlayBeep(null);
				BattleOrchestratorSync.Instance.BeginBattle();
			}
			// Only the team that started the fight gets a working cancel. Other teams see a greyed
			// button that plays the failure sound.
			if (BattleOrchestrator.Instance.TeamStartingFight == GAME_STATE.MyTeam)
			{
				if (GUILayout.Button(BattleOrchestratorPrepGui._locFile.Get("Button_CancelBattle", "Cancel battle", true), this._s.STYLE_CancelBattle, new GUILayoutOption[0]))
				{
					UiSounds.GUISoundManager.GetSingleton().PlayBeep(null);
					BattleOrchestratorSync.Instance.CancelBattle();
				}
			}
			else
			{
				GUI.backgroundColor = Color.grey;
				if (GUILayout.Button(BattleOrchestratorPrepGui._locFile.Get("Button_CancelBattleDisabled", "Cancel battle (disabled)", true), this._s.STYLE_CancelBattle, new GUILayoutOption[0]))
				{
					UiSounds.GUISoundManager.GetSingleton().PlayFailure();
				}
				GUI.backgroundColor = Color.white;
			}
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
			return rect;
		}
	}
}
