/*
 * Drives the pre-battle selection. Each update, the base class refills the player's candidate list
 * from the current selection: the selected fleets, plus the parent fleets of selected forces,
 * skipping deleted and dead-blueprint fleets. GUIEntry draws a timer button beside each visible
 * fleet that the player's team may attack and that passes the distance rule, and a click hands
 * that fleet to the shared BattleSelection. When that selection says the battle should begin,
 * BeginBattle opens the setup phase and registers both sides' fleets through
 * BattleOrchestratorSync. Tooltip text comes from a localisation file loaded once by the static
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Types;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.FromTheDepths.Game.Battle;
using SeltaVel.FromTheDepths.Planets.Map;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Displayer;
using SeltaVel.Ui.Tips;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;
using SeltaVel.Core.Constants;
using UiSounds = SeltaVel.Core.UiSounds;

namespace SeltaVel.FromTheDepths.Game.Battle
{
	public class BattleOrchestratorPreSetup : BattleOrchestratorPreSetupBase<Fleet>
	{
		public static ILocFile _locFile;

		static BattleOrchestratorPreSetup()
		{
			BattleOrchestratorPreSetup._locFile = Loc.GetFile("Game_BattleOrchestration_PreSetup");
		}

		protected override void BeginBattle(List<Fleet> ourSelectedFleetsAtTheTime, List<Fleet> enemyFleets)
		{
			// Reads index 0, so the list must hold at least one fleet. The setup phase is opened
			// before any fleet is added, at that first fleet's position.
			BattleOrchestratorSync.Instance.BeginSetupPhase(GAME_STATE.MyTeam, ourSelectedFleetsAtTheTime[0].CurrentPosition);
			using (List<Fleet>.Enumerator ourEnumerator = ourSelectedFleetsAtTheTime.GetEnumerator())
			{
				while (ourEnumerator.MoveNext())
				{
					Fleet ourFleet = ourEnumerator.Current;
					BattleOrchestratorSync.Instance.AddFleetToBattle(ourFleet);
				}
			}
			using (List<Fleet>.Enumerator enemyEnumerator = enemyFleets.GetEnumerator())
			{
				while (enemyEnumerator.MoveNext())
				{
					Fleet enemyFleet = enemyEnumerator.Current;
					BattleOrchestratorSync.Instance.AddFleetToBattle(enemyFleet);
				}
			}
		}

		protected override void GetOurFleetList(List<Fleet> ourFleetList)
		{
			// On a null list or missing selection data, the list is left untouched rather than
			// cleared, so the previous candidates remain.
			if (ourFleetList == null || FFSelection.data == null) return;

			ourFleetList.Clear();
			foreach (Fleet fleet in FFSelection.data.SelectedFleets)
			{
				// Deleted fleets and dead blueprint fleets are never candidates, whether they were
				// selected directly or reached through a force.
				if (!fleet.Deleted && !fleet.IsDeadBlueprintFleet())
				{
					ourFleetList.Add(fleet);
				}
			}
			foreach (Force force in FFSelection.data.SelectedForces)
			{
				if (!force.Deleted)
				{
					Fleet parentFleet = force.Fleet;
					// This check stops a fleet from being listed twice. That happens when the
					// fleet and one of its forces are both selected, or when several selected
					// forces share one fleet.
					if (!ourFleetList.Contains(parentFleet))
					{
						if (!parentFleet.Deleted && !parentFleet.IsDeadBlueprintFleet())
						{
							ourFleetList.Add(parentFleet);
						}
					}
				}
			}
		}

		protected override bool IsFleetOkayToClickInternal(Fleet fleet, List<Fleet> oursToCompareTo)
		{
			// Uses the shared limit from the base class, 5000 unless changed; a result exactly
			// equal to the limit still passes.
			return FleetHelper.GreatestDistanceBetweenFleetsNoY(oursToCompareTo, fleet) <= BattleOrchestratorPreSetupBase<Fleet>.MaxDistanceBetweenEngagingFleets;
		}

		public void GUIEntry(bool onMap)
		{
			// Draws nothing when there are no candidate fleets of ours and no enemy fleets already
			// in the selection.
			if (!base.DoWeHaveBattleOptions())
			{
				return;
			}
			SO_Map mapStyles = LazyLoader.Map.Get();
			for (int i = 0; i < FleetManager.Instance.GetNumberOfFleets(); i++)
			{
				Fleet fleet = FleetManager.Instance.GetFleet(i);
				if (fleet.Visible)
				{
					// Only fleets of another faction that AttackLogic lets the player's team
					// attack get a button.
					if (fleet.FactionId != GAME_STATE.MyTeam && GAME_STATE.AttackLogic(GAME_STATE.MyTeam, fleet.FactionId))
					{
						Vector2i buttonPosition = default(Vector2i);
						// Fleets off the map view or off the camera view are skipped, so no button
						// is drawn at a stale position.
						if (onMap)
						{
							bool onGui;
							buttonPosition = MapToWorld.GamePositionToGui(fleet.CurrentPosition, out onGui);
							if (!onGui)
							{
								continue;
							}
						}
						else
						{
							bool onScreen;
							buttonPosition = (Vector2i)Constants.Get.CamData.CameraTransformer.GameToScreen(fleet.CurrentPosition, out onScreen, true);
							if (!onScreen)
							{
								continue;
							}
						}
						OkayToClick okayToClick = this.IsFleetOkayToClick(fleet);
						// None means the fleet is neither in range nor already selected, so no
						// button is drawn.
						if (okayToClick != OkayToClick.None)
						{
							// The button's corner sits battleOffset to the right of and above the
							// fleet's screen point.
							Rect position = new Rect((float)buttonPosition.x + mapStyles.battleOffset, (float)buttonPosition.y - mapStyles.battleOffset, mapStyles.battleSize, mapStyles.battleSize);
							// The tooltip text "b" plus the fleet id is how the hover check below
							// identifies this button. Already-selected fleets use the selected
							// style.
							if (GUI.Button(position, new GUIContent(this.BattleSelection.TimeString(fleet), "b" + fleet.Id.ToString()), this.BattleSelection.Fleets.Contains(fleet) ? mapStyles.STYLE_BattleButtonSelected : mapStyles.STYLE_BattleButton))
							{
								UiSounds.GUISoundManager.GetSingleton().PlayBeep(null);
								this.FleetClicked(fleet, okayToClick);
							}
							if (GUI.tooltip == "b" + fleet.Id.ToString())
							{
								TipDisplayer.Instance.SetTip(new ToolTip(BattleOrchestratorPreSetup._locFile.Get("Tip_BeginBattleSetup", "Begin the battle setup phase- using your selected fleets to attack this fleet. You can always cancel battle setup later if you need to.", true), 200f));
							}
						}
					}
				}
			}
		}
	}
}
