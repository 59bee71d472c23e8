/*
 * Builds the debrief tab of the debrief console. It shows a win or fail header, the pass/fail
 * description, a stats block only after a win, and a row of control buttons. Each stat is handed
 * to its display as a lambda over the Debrief, and each button has a visibility function that
 * combines network role, mission outcome and instance type. All labels and tooltips come from one
 * static localisation file, fetched by key with an English fallback.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Headers;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Tips;
using UnityEngine;
using SeltaVel.Core.Logger;

namespace SeltaVel.Ftd.Modes.Common.Debriefing
{
	
	public class DebriefTab : SuperScreen<Debrief>
	{
		public DebriefTab(ConsoleWindow window, Debrief focus) : base(window, focus)
		{
			// The tab's name and its 200-wide tooltip come from the localisation file.
			this.Name = new Content(DebriefTab._locFile.Get("Section_Debrief", "Debrief", true), new ToolTip(DebriefTab._locFile.Get("Section_Debrief_Tip", "Receive your debriefing", true), 200f));
		}

		public override void Build()
		{
			if (this._focus.WeWon)
			{
				base.CreateHeader(DebriefTab._locFile.Get("Label_MissionIsComplete", "Well done! The mission is complete!", true), null, InsertPosition.Standard);
			}
			else
			{
				base.CreateHeader(DebriefTab._locFile.Get("Label_Bad", "Too bad! The mission was failed!", true), null, InsertPosition.Standard);
			}
			// The pass/fail description is shown whether the mission was won or lost.
			base.CreateStandardSegment(InsertPosition.Standard).AddInterpretter<StringDisplay>(StringDisplay.Quick(this._focus._h.PassFailDescription.ToString()));

			// Stats appear only after a win.
			if (this._focus.WeWon)
			{
				base.CreateSpace(0);
				base.CreateHeader(DebriefTab._locFile.Get("Area_Stats", "Stats", true), null, InsertPosition.Standard);
				ScreenSegmentStandard statsSegment = base.CreateStandardSegment(InsertPosition.Standard);
				// The time score factor is rounded with Rounding.R2 and prefixed with "x".
				statsSegment.AddInterpretter<SubjectiveDisplayLeftRightAlign<Debrief>>(SubjectiveDisplayLeftRightAlign<Debrief>.Quick(this._focus, DebriefTab._locFile.Get("Display_TimeMultiplier", "Time Multiplier", true), M.m<Debrief>((Debrief I) => "x" + Rounding.R2(I._p.GetTimeScoreFactor())), DebriefTab._locFile.Get("Display_TimeMultiplier_Tip", "Score multiplier based on the time taken", true)));
				// Time taken is read from the current instance's progression game time, while par
				// time comes from the debrief's _p. Both rows are drawn grey as secondary detail.
				SubjectiveDisplayLeftRightAlign<Debrief> timeTakenDisplay = statsSegment.AddInterpretter<SubjectiveDisplayLeftRightAlign<Debrief>>(SubjectiveDisplayLeftRightAlign<Debrief>.Quick(this._focus, DebriefTab._locFile.Get("Display_Time", "Time taken", true), M.m<Debrief>((Debrief I) => Conversions.FloatToTimeStringMinimal(InstanceSpecification.i.Progression.GameTime)), DebriefTab._locFile.Get("Display_Time_Tip", "Duration of the mission", true)));
				SubjectiveDisplayLeftRightAlign<Debrief> parTimeDisplay = statsSegment.AddInterpretter<SubjectiveDisplayLeftRightAlign<Debrief>>(SubjectiveDisplayLeftRightAlign<Debrief>.Quick(this._focus, DebriefTab._locFile.Get("Display_ParTime", "Par time", true), M.m<Debrief>((Debrief I) => Conversions.FloatToTimeStringMinimal(I._p.ParTime)), DebriefTab._locFile.Get("Display_ParTime_Tip", "Par time for the mission", true)));
				timeTakenDisplay.TextColor = M.m<Debrief>(Color.grey);
				parTimeDisplay.TextColor = M.m<Debrief>(Color.grey);
				// Material multiplier and spending rows appear only outside campaigns.
				if (!this._focus._p.Instance.Header.IsAnyCampaign)
				{
					SubjectiveDisplayLeftRightAlign<Debrief> materialMultiplierDisplay = statsSegment.AddInterpretter<SubjectiveDisplayLeftRightAlign<Debrief>>(SubjectiveDisplayLeftRightAlign<Debrief>.Quick(this._focus, DebriefTab._locFile.Get("Display_MaterialMultiplier", "Material Multiplier", true), M.m<Debrief>((Debrief I) => "x" + Rounding.R2(this._focus._p.GetResourceScoreFactor())), DebriefTab._locFile.Get("Display_MaterialMultiplier_Tip", "Score multiplier for the material you spent in the loadout phase", true)));
					SubjectiveDisplayLeftRightAlign<Debrief> fleetSpendingDisplay = statsSegment.AddInterpretter<SubjectiveDisplayLeftRightAlign<Debrief>>(SubjectiveDisplayLeftRightAlign<Debrief>.Quick(this._focus, DebriefTab._locFile.Get("Display_MaterialSpentOnFleets", "Material spent on fleets", true), M.m<Debrief>((Debrief I) => I._p.GetResourcePointCostOfForces().ToLargeReadable()), DebriefTab._locFile.Get("Display_MaterialSpentOnFleets_Tip", "How much material you spent on your vehicles", true)));
					SubjectiveDisplayLeftRightAlign<Debrief> stockSpendingDisplay = statsSegment.AddInterpretter<SubjectiveDisplayLeftRightAlign<Debrief>>(SubjectiveDisplayLeftRightAlign<Debrief>.Quick(this._focus, DebriefTab._locFile.Get("Display_MaterialSpentOnStocks", "Material spent on stocks", true), M.m<Debrief>((Debrief I) => I._p.GetResourcePointCostOfBoughtResource().ToLargeReadable()), DebriefTab._locFile.Get("Display_MaterialSpentOnStocks_Tip", "How much material you spent on your initial supplies", true)));
					fleetSpendingDisplay.TextColor = M.m<Debrief>(Color.grey);
					stockSpendingDisplay.TextColor = M.m<Debrief>(Color.grey);
				}
				// The final score is the factored score, wrapped in bold tags.
				SubjectiveDisplayLeftRightAlign<Debrief> scoreDisplay = statsSegment.AddInterpretter<SubjectiveDisplayLeftRightAlign<Debrief>>(SubjectiveDisplayLeftRightAlign<Debrief>.Quick(this._focus, DebriefTab._locFile.Get("Display_Score", "<b>Score!</b>", true), M.m<Debrief>((Debrief I) => "<b>" + I._p.GetScoreAfterFactoring().ToLargeReadable() + "</b>"), DebriefTab._locFile.Get("Display_Score_Tip", "Your score!", true)));
			}
			base.CreateSpace(0);
			base.CreateHeader(DebriefTab._locFile.Get("Area_Controls", "Controls", true), null, InsertPosition.Standard);
			ScreenSegmentStandardHorizontal controlsSegment = base.CreateStandardHorizontalSegment();
			// This leaves 30 units of space below the button row.
			controlsSegment.SpaceBelow = 30f;
			SubjectiveButton<Debrief> continueButton = controlsSegment.AddInterpretter<SubjectiveButton<Debrief>>(SubjectiveButton<Debrief>.Quick(this._focus, DebriefTab._locFile.Get("Button_ContinueMission", "Continue mission", true), null, delegate (Debrief I)
			{
				I.Continue();
			}));
			// Because && binds tighter than ||, this reads as IsServer || (WeWon &&
			// IsDisconnected). For example, a server sees the button after a loss, but an offline
			// player who lost does not.
			continueButton.SetConditionalDisplayFunction(() => Net.IsServer || this._focus.WeWon && Net.IsDisconnected);
			SubjectiveButton<Debrief> restartButton = controlsSegment.AddInterpretter<SubjectiveButton<Debrief>>(SubjectiveButton<Debrief>.Quick(this._focus, DebriefTab._locFile.Get("Button_RestartMission", "Restart mission", true), null, delegate (Debrief I)
			{
				I.RestartMission();
			}));
			// Restart is offered after a loss on a Mission-type instance, whatever the network
			// role.
			restartButton.SetConditionalDisplayFunction(() => this._focus.WeLost && InstanceSpecification.i.Header.Type == InstanceType.Mission);
			SubjectiveButton<Debrief> disconnectButton = controlsSegment.AddInterpretter<SubjectiveButton<Debrief>>(SubjectiveButton<Debrief>.Quick(this._focus, DebriefTab._locFile.Get("Button_MainMenuDisconnect", "<color=red>[Disconnect] Main menu</color>", true), null, delegate (Debrief I)
			{
				I.ClientDropOut();
			}));
			// Clients get both the red disconnect button and the wait notice, which is itself a
			// button that calls ClientWait.
			disconnectButton.SetConditionalDisplayFunction(() => Net.IsClient);
			SubjectiveButton<Debrief> clientWaitNotice = controlsSegment.AddInterpretter<SubjectiveButton<Debrief>>(SubjectiveButton<Debrief>.Quick(this._focus, DebriefTab._locFile.Get("Button_ClientWait", "Please wait for the host to return you to the lobby.", true), null, delegate (Debrief I)
			{
				I.ClientWait();
			}));
			clientWaitNotice.SetConditionalDisplayFunction(() => Net.IsClient);
			SubjectiveButton<Debrief> mainMenuButton = controlsSegment.AddInterpretter<SubjectiveButton<Debrief>>(SubjectiveButton<Debrief>.Quick(this._focus, DebriefTab._locFile.Get("Button_MainMenu", "Main menu", true), null, delegate (Debrief I)
			{
				I.DisconnectedReturnToMainMenu();
			}));
			// Only offline play gets a plain main-menu exit.
			mainMenuButton.SetConditionalDisplayFunction(() => Net.IsDisconnected);
			SubjectiveButton<Debrief> returnToLobbyButton = controlsSegment.AddInterpretter<SubjectiveButton<Debrief>>(SubjectiveButton<Debrief>.Quick(this._focus, DebriefTab._locFile.Get("Button_ReturnToLobby", "Return to Lobby", true), null, delegate (Debrief I)
			{
				I.ReturnToLobby();
			}));
			// Only the server of a multiplayer instance can send everyone back to the lobby.
			returnToLobbyButton.SetConditionalDisplayFunction(() => Net.IsServer && InstanceSpecification.i.Header.IsAnyMultiplayer);
			SubjectiveButton<Debrief> editLoadoutButton = controlsSegment.AddInterpretter<SubjectiveButton<Debrief>>(SubjectiveButton<Debrief>.Quick(this._focus, DebriefTab._locFile.Get("Button_SelectAnotherMission", "Edit loadout and retry", true), null, delegate (Debrief I)
			{
				I.EditLoadoutAndRetryMission();
			}));
			// Offline Mission instances offer retrying with a new loadout after a loss, and
			// proceeding to the next mission after a win.
			editLoadoutButton.SetConditionalDisplayFunction(() => Net.IsDisconnected && InstanceSpecification.i.Header.Type == InstanceType.Mission && this._focus.WeLost);
			SubjectiveButton<Debrief> nextMissionButton = controlsSegment.AddInterpretter<SubjectiveButton<Debrief>>(SubjectiveButton<Debrief>.Quick(this._focus, DebriefTab._locFile.Get("Button_NextMission", "Proceed to next mission", true), null, delegate (Debrief I)
			{
				I.NextMission();
			}));
			nextMissionButton.SetConditionalDisplayFunction(() => Net.IsDisconnected && InstanceSpecification.i.Header.Type == InstanceType.Mission && this._focus.WeWon);
		}

		/// <summary>
		/// Created once when the type initialises and shared by every DebriefTab.
		/// </summary>
		public static ILocFile _locFile = Loc.GetFile("Common_StoryMissionDebriefTab");
	}
}
