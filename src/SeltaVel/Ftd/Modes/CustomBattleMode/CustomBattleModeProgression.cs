/*
 * Drives a custom battle from shared static state, hooked to the game's fixed-update, frame-update
 * and GUI events when the type is first used. Each physics step while a battle runs, it updates
 * the elapsed time, runs the configured rules, updates every team and looks for a single remaining
 * team, pausing the game once one is found. Each frame it resets the state after leaving a custom
 * battle, outlines blueprint placements during setup and then updates the camera. The GUI pass
 * draws a timer and per-team status blocks, alternating teams between the left and right screen
 * edges.
 */
using System.Linq;
using SeltaVel.ScriptableObjects;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Help;
using SeltaVel.Core.Drawing;
using SeltaVel.Ui.CustomBattleMode;
using SeltaVel.Core.Geometry;
using UnityEngine;
using SeltaVel.Ftd.Planets.Factions;
using SeltaVel.Ftd.Planets.Factions.Designs;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Persistence;
using SeltaVel.Ftd.Avatar.Movement;
using SeltaVel.Ftd.Persistence.Inits;
using Assets.Scripts;
using SeltaVel.Ftd.Planets;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.Ftd.Game.Pools;
using SeltaVel.Common.Colliders;
using SeltaVel.Effects.Pools.Lasers;
using SeltaVel.Effects.Pools.Splashes;
using SeltaVel.Core.Pooling;
using SeltaVel.Ftd.Avatar;
using SeltaVel.Core.Types;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.PlayerProfiles;
using SeltaVel.Core.Id;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Ftd.Game.PositionAdjustment;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Effects.SoundSystem;
using SeltaVel.Effects.Pools.Trails;

namespace SeltaVel.Ftd.Modes.CustomBattleMode
{
    public static class CustomBattleModeProgression
	{
		/// <summary>
		/// Update calls this on every frame of a custom battle, so it has to be assigned by then.
		/// </summary>
		public static DemoCamera Camera;

		public static CustomBattleModeState State = new CustomBattleModeState();

		/// <summary>
		/// Layout values (timer and team rectangles, border and spacing), read once when the type
		/// initialises.
		/// </summary>
		private static readonly SO_CustomBattleHUD _s = LazyLoader.CustomBattleHud.Get();

		/// <summary>
		/// Set on every frame spent in a custom battle; the first frame outside one finds it true
		/// and resets State exactly once.
		/// </summary>
		private static bool _wasAdventureMode;

		/// <summary>
		/// Static field initialisers, including the HUD asset load, run before these registrations,
		/// which happen once on first use of the type.
		/// </summary>
		static CustomBattleModeProgression()
		{
			GameEvents.FixedUpdateEvent.RegWithEvent(FixedUpdate);
			GameEvents.UpdateEvent.RegWithEvent(Update);
			GameEvents.OnGui.RegWithEvent(Draw);
		}

		private static bool IsCustomBattle => GAME_STATE.GetGameType() == enumGameType.instance && InstanceSpecification.i.Header.IsCustomBattle;

		public static void FixedUpdate(ITimeStep dt)
		{
			if (!IsCustomBattle || !State.IsRunning) return;

			// Time since Start recorded StartTime, used by the timer label and the time-limit
			// countdown.
			State.BatteTime = GameTimer.Instance.GameTime - State.StartTime;

			//rules only calc in physics update
			RunRules(dt);

			State.Update();

			// Checked after the rules and team updates, so the result reflects this step's
			// changes; IsRunning stays true after a win, so this check repeats each step and
			// BattleFinished must tolerate repeat calls.
			if (State.HasSomeoneWon(out CustomBattleTeam victor))
			{
				State.BattleFinished();
			}
		}

		private static void RunRules(ITimeStep dt)
		{
			State.Settings.Rules.Run(dt, State);
		}

		public static void Update(ITimeStep dt)
		{
			// Called before the early return so it also runs outside custom battles, which is
			// exactly when it resets.
			CleanUpIfNeeded();
			if (!IsCustomBattle) return;

			if (State.InSetup) DrawForceBoxes();

			// send camera update last as it will have to read processed information
			Camera.CustomBattleModeUpdate(dt);
		}

		private static void CleanUpIfNeeded()
		{
			if (!IsCustomBattle)
			{
				if (_wasAdventureMode)
				{
					State.Reset();
					_wasAdventureMode = false;
				}
			}
			else
			{
				_wasAdventureMode = true;
			}
		}

		public static void Draw() => Draw(false);

		public static void Draw(bool forceDraw)
		{
			if (!IsCustomBattle) return;

			// Drawn while the battle runs, or on request through forceDraw even when it does not.
			if (State.IsRunning | forceDraw)
			{
				GUIStyle style = new GUIStyle(SeltaVel.Ui.Consoles.Styles.ConsoleStyles.Instance.Styles.Buttons.Button.Style);
				style.alignment = TextAnchor.MiddleCenter;

				float startY;
				float spaceX;

				// draw timer
				string timeText;
				// With a time limit the label counts down from the limit; otherwise it counts up
				// from the start.
				if(State.Settings.Rules.TimeLimit.Enabled)
				{
					timeText = GetTimeString(State.Settings.Rules.TimeLimit.Value - State.BatteTime);
				}
				else
				{
					timeText = GetTimeString(State.BatteTime);
				}
				GUIContent content = new GUIContent(timeText);
				Vector2 size = style.CalcSize(content);
				var timerRect = _s.R_Timer;
				// Grows the configured rect to fit the text but never shrinks it below its
				// configured size.
				timerRect.size = Vector2.Max(timerRect.size, size);
				GUI.Label(PositionCentre(timerRect), content, style);

				style.alignment = TextAnchor.UpperLeft;

				// Teams are laid out in pairs on one row: even indexes at the left edge, odd at
				// the right. E.g. R_Team.y 100, heights 60 and 80, SpaceBetweenTeams 10: both sit
				// at y 100 and the next pair starts at 190.
				startY = _s.R_Team.y;
				spaceX = 0;

				for (int i = 0; i < State.Teams.Count; i++)
				{
					var team = State.Teams[i];

					content = new GUIContent(GetTeamString(team));
					size = style.CalcSize(content);
					var rect = _s.R_Team;
					rect.y = startY;
					rect.size = Vector2.Max(rect.size, size);

					// spaceX holds the row height, not a width; the left team seeds it and the
					// right team takes the larger of the two before advancing startY.
					bool isLeftSide = (i % 2) == 0;

					if (isLeftSide)
					{
						// is left

						spaceX = rect.height;

						rect = PositionLeft(rect);
					}
					else
					{
						// is right

						spaceX = Mathf.Max(spaceX, rect.height);
						startY += spaceX + _s.SpaceBetweenTeams;

						rect = PositionRight(rect);
					}

					GUI.Label(rect, content, style);
				}
			}
		}

		/// <summary>
		/// Keeps y and size and centres horizontally: width 200 on a 1920-wide screen gives x 860.
		/// </summary>
		private static Rect PositionCentre(Rect rect)
		{
			return new Rect(rect)
			{
				x = (Screen.width - rect.width) / 2
			};
		}
		private static Rect PositionLeft(Rect rect)
		{
			return new Rect(rect)
			{
				x = _s.BorderSide
			};
		}

		/// <summary>
		/// Places the right edge BorderSide pixels in from the screen's right side.
		/// </summary>
		private static Rect PositionRight(Rect rect)
		{
			return new Rect(rect)
			{
				x = Screen.width - rect.width - _s.BorderSide
			};
		}

		/// <summary>
		/// Minutes and whole seconds, both floored: 125.7 gives "2m 5s".
		/// </summary>
		private static string GetTimeString(float time)
		{
			return $"{Mathf.Floor(time / 60)}m {Mathf.Floor(time % 60)}s";
		}

		/// <summary>
		/// Builds rich text: a team line (name, alive percentage, materials), then one line per
		/// vehicle, tab-separated, each ending in a red DQ marker or a penalty tag tinted from
		/// white towards red.
		/// </summary>
		private static string GetTeamString(CustomBattleTeam team)
		{
			float totalAliveFraction = Rounding.R1(team.GetAliveFraction() * 100);
			float totalMaterials = Rounding.R0(team.GetMaterials(State.Settings));

			string s = $"{team.Setup.Name} \t<color=orange>{totalAliveFraction}%</color> \t<color=cyan>{totalMaterials}M</color>";

			if (team.Disqualified)
			{
				s += " \t<color=red>DQ</color>";
			}
			// don't show colour if someone is yet to actually pay for it
			else if(State.Settings.Rules.PointsCountType == CustomBattleRules.PenaltyPointsCountType.PerTeam)
			{
				// The fraction of the disqualification threshold sets the tint, e.g. 25 of 100
				// points gives 0.25 and RGB (1, 0.75, 0.75). ToHtmlStringRGBA returns hex with no
				// leading #, so one is added.
				float penaltyFrac = team.PenaltyPoints / State.Settings.Rules.PenaltyPointsBeforeDisqualified;
				if (penaltyFrac != 0)
				{
					Color penaltyColor = new Color(1, 1 - penaltyFrac, 1 - penaltyFrac, 1);
					s += $" \t<color=#{ColorUtility.ToHtmlStringRGBA(penaltyColor) }>{Rounding.R0(team.PenaltyPoints)}P</color>";
				}
			}

			foreach (CustomBattleVehicle vehicle in team.Vehicles)
			{
				float aliveFraction = Rounding.R1(vehicle.GetAliveFraction() * 100);

				s += $"\n{vehicle.Name} \t<color=orange>{ aliveFraction}%</color>";

				float materials = Rounding.R0(vehicle.GetMaterials());
				s += $" \t<color=cyan>{materials}M</color>";

				if (!vehicle.Exists || vehicle.Disqualified)
				{
					s += " \t<color=red>DQ</color>";
				}
				else if (State.Settings.Rules.PointsCountType == CustomBattleRules.PenaltyPointsCountType.PerForce)
				{
					// Same tint per vehicle, only under per-force counting, so each counting mode
					// shows penalties at one level only.
					float penaltyFrac = vehicle.PenaltyPoints / State.Settings.Rules.PenaltyPointsBeforeDisqualified;
					if (penaltyFrac != 0)
					{
						Color penaltyColor = new Color(1, 1 - penaltyFrac, 1 - penaltyFrac, 1);
						s += $" \t<color=#{ColorUtility.ToHtmlStringRGBA(penaltyColor) }>{Rounding.R0(vehicle.PenaltyPoints)}P</color>";
					}
				}
			}
			return s;
		}

		/// <summary>
		/// Recomputes blueprint global positions each frame before outlining, so the boxes follow
		/// changes to the setup; each box uses the team's first fleet colour made fully opaque.
		/// </summary>
		private static void DrawForceBoxes()
		{
			var _p = VectorLines.i.Current;
			State.Settings.SetBlueprintGlobalPositions();
			foreach(CustomBattleSetupTeam team in State.Settings.Teams)
			{
				Color c = team.FleetColors[0];
				c.a = 1;
				foreach(CustomBattleBlueprint bl in team.Blueprints)
				{
					// A blueprint whose file is missing has nothing to outline.
					if (bl.Blueprint == null) continue;
					var bounds = new BoundingBox(bl.GLobalPosition, bl.GLobalRotation, bl.Blueprint.MinCords, bl.Blueprint.MaxCords);
					_p.Box(bounds, c, 5f);
				}
			}
		}
	}
}
