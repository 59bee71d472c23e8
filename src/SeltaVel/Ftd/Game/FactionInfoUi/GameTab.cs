/*
 * Builds a console tab that shows scoring figures and victory conditions, plus failure conditions
 * when the instance setting allows. Build calls Scoring first, then VictoryTab, then FailureTab,
 * and for missions it can add enemy and reinforcement sections. VictoryTab and FailureTab are
 * public and static, so any ConsoleUiScreen can reuse them with its own instance, assessment type
 * and team. Both filter the instance's full and group conditions by team and pass each one to
 * DisplayCondition or DisplayGroupCondition. Those methods assess the condition and add a status
 * line coloured by whether its state favours that team.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Ftd.FleetAndForceSaveAndSynch;
using SeltaVel.Ftd.Planets;
using SeltaVel.Ftd.Planets.Instances;
using SeltaVel.Ftd.Planets.Instances.Factions.Fleets;
using SeltaVel.Ftd.Planets.Instances.VictoryConditions;
using SeltaVel.Ftd.Planets.Instances.VictoryConditions.Assessments;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.Ui.Consoles;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Consoles.Interpretters.Simple;
using SeltaVel.Ui.Consoles.Interpretters.Subjective;
using SeltaVel.Ui.Consoles.Interpretters.Subjective.Buttons;
using SeltaVel.Ui.Consoles.Segments;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Tips;
using UnityEngine;
using PersistentSetupWrapper = SeltaVel.Ftd.Planets.Instances.InstancePersistentSetups.InstanceWrapper;

namespace SeltaVel.Ftd.Game.FactionInfoUi {
  public class GameTab : SuperScreen<InstanceSpecification> {
    public static ILocFile _locFile;

    /// <summary>
    /// Loads the shared localisation file once, before any instance or static method reads
    /// _locFile.
    /// </summary>
    static GameTab() {
      _locFile = Loc.GetFile ("Game_FactionInfoUI_GameTab");
    }

    public GameTab (ConsoleWindow window, InstanceSpecification instance) : base (window, instance) {
      // The tab title and its tooltip come from the localisation file, with English fallbacks; the
      // tooltip is given a width of 200.
      Name = new Content (_locFile.Get ("Tab_ScoreVictoryFailure", "Score/Victory/Failure/Etc")
          , (IToolTip) new ToolTip (_locFile.Get ("Tab_ScoreVictoryFailure_Tip",
              "View your score, victory conditions, failure conditions, etc"), 200f), "vict");
    }

    public override void Build () {
      Scoring ();

      // The victory section is always built, for the local team, using ActiveInstance assessments
      // of the global instance rather than _focus.
      VictoryTab (this, InstanceSpecification.i, AssessmentType.ActiveInstance, GAME_STATE.MyTeam);

      if (_focus.Header.CommonSettings.DisplayFailureConditions)
        FailureTab (this, InstanceSpecification.i, AssessmentType.ActiveInstance, GAME_STATE.MyTeam);

      // Only mission instances reach the enemy and reinforcement sections, and each one is gated
      // by its own menu setting.
      switch (_focus.Header.Type) {
        case Planets.Instances.Headers.InstanceType.Mission:
          if (_focus.Header.CommonSettings.DisplayEnemiesInMenu)
            Enemies ();
          if (_focus.Header.CommonSettings.DisplayReinforcementsInMenu)
            Reinforcements ();
          break;
      }
    }

    private void Scoring () {
      var table = CreateTableSegment (3, 10);
      // The persistent setup wrapper is fetched once per build, and every par-time and score
      // display below is bound to this same object.
      var persistentInfoWithSpec = Planet.i.InstancePersistenceStorage.GetPeristentInfoWithSpec ();
      table.SpaceBelow = 30f;
      table.SpaceAbove = 30f;
      table.BackgroundStyleWhereApplicable =
        ConsoleStyles.Instance.Styles.Segments.OptionalSegmentDarkBackgroundWithHeader.Style;
      table.NameWhereApplicable = _locFile.Get ("Table_ScoringInformation", "Scoring information");
      table.SqueezeTable = false;
      // Each display takes a function that formats from its bound object (I), so the text reflects
      // the values current when the display is evaluated.
      table.AddInterpretter (SubjectiveDisplay<InstanceSpecification>.Quick (_focus,
        M.m<InstanceSpecification> (I =>
          _locFile.Format ("Display_MissionTime", "Mission time: {0}",
            Conversions.FloatToTimeString (I.Progression.GameTime))),
        _locFile.Get ("Display_MissionTime_Tip", "Time since the start of the mission/campaign")));
      table.AddInterpretter (SubjectiveDisplay<PersistentSetupWrapper>.Quick (persistentInfoWithSpec,
        M.m<PersistentSetupWrapper> (I => _locFile.Format ("Display_ParTime", "Par time: {0}",
          Conversions.FloatToTimeString (I.ParTime))),
        _locFile.Get ("Display_ParTime_Tip", "The par time for this mission/campaign")));
      table.AddInterpretter (SubjectiveDisplay<PersistentSetupWrapper>.Quick (persistentInfoWithSpec,
        M.m<PersistentSetupWrapper> (I =>
          _locFile.Format ("Display_TimeScoreFactor", "Time score factor: {0}", I.GetTimeScoreFactor ())),
        _locFile.Get ("Display_TimeScoreFactor_Tip", "Score multiplier based on time and par time")));
      // Campaigns omit the resource factor line, and their total score uses the "Tip2" tooltip,
      // which says the score is based on time only.
      if (!InstanceSpecification.i.Header.IsAnyCampaign) {
        table.AddInterpretter (SubjectiveDisplay<PersistentSetupWrapper>.Quick (persistentInfoWithSpec,
          M.m<PersistentSetupWrapper> (I => _locFile.Format ("Display_ResourceScoreFactor",
            "Resource score factor: {0}", I.GetResourceScoreFactor ())),
          _locFile.Get ("Display_ResourceScoreFactor_Tip", "Score multiplier based on resource spend and allowance")));
        table.AddInterpretter (SubjectiveDisplay<PersistentSetupWrapper>.Quick (persistentInfoWithSpec,
          M.m<PersistentSetupWrapper> (I =>
            _locFile.Format ("Display_TotalScore", "<b>Total score: {0}</b>",
              I.GetScoreAfterFactoring ())),
          _locFile.Get ("Display_TotalScore_Tip", "Score based on time and resource spend")));
      } else {
        table.AddInterpretter (SubjectiveDisplay<PersistentSetupWrapper>.Quick (persistentInfoWithSpec,
          M.m<PersistentSetupWrapper> (I =>
            _locFile.Format ("Display_TotalScore", "<b>Total score: {0}</b>",
              I.GetScoreAfterFactoring ())),
          _locFile.Get ("Display_TotalScore_Tip2", "Score based on time")));
      }
      // The early-spawn button is offered only when the instance enables it and Net reports a
      // disconnected session.
      if (InstanceSpecification.i.Header.CommonSettings.DisplayNextEnemyWaveSpawn &&
          Net.IsDisconnected) {
        var subjectiveButton =  table.AddInterpretter (SubjectiveButton<InstanceSpecification>.Quick (_focus,
              _locFile.Get ("Button_EnemyWave", "Spawn next enemy wave"),
              new ToolTip (
                _locFile.Get ("Button_EnemyWave_Tip",
                  "Get a better score by spawning the next wave now")), I => {
                // The click handler looks up the next fleet again instead of reusing an earlier
                // result, so it spawns whichever unspawned enemy fleet is earliest at that moment.
                FleetAndForceSaveAndSynch.FleetForceSaveSynch.SpawnAllFleetsThenAssignTheirWaypoints (
                  GetNextToSpawn (), SpawnReason.Fresh | SpawnReason.Story);
              }));
        // Hides the button whenever GetNextToSpawn returns null, which stops a click from passing
        // a null fleet to the spawn call.
        subjectiveButton.SetConditionalDisplayFunction (() => GetNextToSpawn () != null);
      }
    }

    /// <summary>
    /// Gathers fleets from every faction except the local team that have not spawned yet, sorts
    /// them by ascending SpawnTime and returns the first one, or null when the list is empty. For
    /// example, unspawned enemy fleets with spawn times 120 and 60 give the 60 fleet. List.Sort is
    /// unstable, so the pick between equal times is not fixed.
    /// </summary>
    WorldStateFleet GetNextToSpawn () {
      var myFaction = GAME_STATE.MyTeam;
      var allFleets = InstanceSpecification.i.Factions.AllFleets ();
      var worldStateFleetList = allFleets.Where (t => t.Id.FactionId != myFaction && !t.Spawned).ToList ();
      worldStateFleetList.Sort ((x, y) => x.SpawnTime.CompareTo (y.SpawnTime));
      return worldStateFleetList.FirstOrDefault ();
    }

    private void Reinforcements () { }

    private void Enemies () { }
    
    /// <summary>
    /// Adds the failure header only if at least one full or group condition counts as a failure for
    /// myTeam, so an empty section adds nothing. Each matching condition is then drawn with
    /// isWinForUs false, which flips the colour rule.
    /// </summary>
    public static void FailureTab (ConsoleUiScreen screen, InstanceSpecification instance, AssessmentType type ,ObjectId myTeam) {
      var victoryConditions = instance.VictoryConditions;

      if (victoryConditions.FullConditions.Any (t => t.Header.IsFailureFor (myTeam)) ||
          victoryConditions.GroupConditions.Any (t => t.Header.IsFailureFor (myTeam)))
        screen.CreateHeader (_locFile.Get ("Header_FailureConditions", "Failure conditions"),
          new ToolTip (
            _locFile.Get ("Header_FailureConditions_Tip", "You'll fail if these conditions are met")));

      foreach (var condition in victoryConditions.FullConditions.Where (t => t.Header.IsFailureFor (myTeam)))
        DisplayCondition (screen, condition, instance, type, false);

      // Each group gets only the partial conditions whose GroupConditionId matches its Id; the
      // filter runs when DisplayGroupCondition enumerates it.
      foreach (var group in victoryConditions.GroupConditions.Where (t => t.Header.IsFailureFor (myTeam)))
        DisplayGroupCondition (screen, group,
          victoryConditions.PartialConditions.Where (t => t.GroupConditionId == @group.Id), instance, type, false);
    }

    static void DisplayCondition (ConsoleUiScreen screen, FullCondition condition, InstanceSpecification instance, AssessmentType type,
      bool isWinForUs = true) {
      // The assessment object is created once per build, and the status function below calls
      // GetStatus on it each time it runs.
      var assessment = ConditionAssesser.AssessCondition (condition.Settings, instance, type);
      var segment = screen.CreateStandardSegment ();
      segment.SpaceBelow = 30f;
      var display = segment.AddInterpretter (
        StringDisplay.Quick (string.Format ("<i><b>{0}</b>: {1}</i>", condition.Header.OneLiner,
          condition.Header.Summary)));
      display.Justify = TextAnchor.UpperLeft;
      var statusDisplay =
        segment.AddInterpretter (SubjectiveDisplay<ConditionAssessment>.Quick (assessment, M.m<ConditionAssessment> (I => {
          var status = assessment.GetStatus ();
          // Red when ConditionMet differs from isWinForUs. A victory condition (true) that is met
          // gives true ^ true = false, so it shows green. A failure condition (false) that is met
          // gives true ^ false = true, so it shows red.
          var col = status.ConditionMet ^ isWinForUs ? Color.red : Color.green;
          return string.Format ("\t-{0}: {1}", assessment.GetDescription (), status.DescriptionOfState.ColorThisString (col));
        })));
      statusDisplay.Justify = TextAnchor.UpperLeft;
    }

    /// <summary>
    /// Puts the group's one-liner and summary, then one status line per partial condition, into a
    /// single segment; with no partials, only the summary line appears.
    /// </summary>
    static void DisplayGroupCondition (ConsoleUiScreen screen, GroupCondition group, IEnumerable<PartialCondition> partials,
      InstanceSpecification instance, AssessmentType type, bool isWinForUs = true) {
      var segment = screen.CreateStandardSegment ();
      segment.SpaceBelow = 30f;
      var target =
        segment.AddInterpretter (
          StringDisplay.Quick (string.Format ("<i><b>{0}</b>: {1}</i>", group.Header.OneLiner, group.Header.Summary)));
      target.Justify = TextAnchor.UpperLeft;
      foreach (var partial in partials) {
        // Each partial gets its own assessment, built once here and re-queried by its display
        // function.
        var assessment = ConditionAssesser.AssessCondition (partial.Settings, instance, type);
        var statusDisplay =
          segment.AddInterpretter (SubjectiveDisplay<ConditionAssessment>.Quick (assessment, M.m<ConditionAssessment> (I => {
            var status = assessment.GetStatus ();
            // Uses the same XOR colour rule as DisplayCondition, applied per partial condition.
            var col = status.ConditionMet ^ isWinForUs ? Color.red : Color.green;
            return string.Format ("\t-{0}: {1}", assessment.GetDescription (), status.DescriptionOfState.ColorThisString (col));
          })));
        statusDisplay.Justify = TextAnchor.UpperLeft;
      }
    }

    /// <summary>
    /// Mirrors FailureTab but selects with IsVictoryFor and keeps the default isWinForUs of true,
    /// so conditions that have been met show green.
    /// </summary>
    public static void VictoryTab (ConsoleUiScreen screen, InstanceSpecification instance, AssessmentType type ,ObjectId myTeam) {
      var victoryConditions = instance.VictoryConditions;
      if (victoryConditions.FullConditions.Any (t => t.Header.IsVictoryFor (myTeam)) ||
          victoryConditions.GroupConditions.Any (t => t.Header.IsVictoryFor (myTeam)))
        screen.CreateHeader (_locFile.Get ("Header_VictoryConditions", "Victory conditions"),
          new ToolTip (_locFile.Get ("Header_VictoryConditions_Tip", "Objectives for winning the game"))
        );
      foreach (var condition in victoryConditions.FullConditions.Where (t => t.Header.IsVictoryFor (myTeam)))
        DisplayCondition (screen, condition, instance, type);
      foreach (var group in victoryConditions.GroupConditions.Where (t => t.Header.IsVictoryFor (myTeam)))
        DisplayGroupCondition (screen, group,
          victoryConditions.PartialConditions.Where (t => t.GroupConditionId == @group.Id), instance, type);
    }
  }
}
