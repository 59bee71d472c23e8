/*
 * Draws the in-battle settings panel and, on request, a preview of what ending the battle now
 * would cost, and holds the data and steps for ending it. Each GUI pass, GUIEntry draws a
 * top-right panel and then the fleet strength bar. The panel's slider pushes the allowable battle
 * points through SettingsChangeSync, and its button toggles ConsideringEndingBattle. While that
 * flag is set, every pass asks the orchestrator's EndBattle(true) for a fresh EndBattleInfo and
 * lists blockaded fleets, suppressed forces and the merged casualties.
 * EndBattleInfo.PerformTheBattleEnd carries out an ending, guarding each stage with its own
 * try/catch so a failing stage does not stop the later ones.
 */
namespace SeltaVel.FromTheDepths.Game.Battle
{
    using SeltaVel.Core;
    using SeltaVel.Core.Help;
    using SeltaVel.Core.Logger;
    using SeltaVel.Core.Drawing;
    using SeltaVel.Core.UiSounds;
    using SeltaVel.Core.Widgets;
    using SeltaVel.Effects.MusicManagers;
    using SeltaVel.Ftd.AchievementsAndStats;
    using SeltaVel.Ftd.Game.BattleOrchestration.EndingOutcomes;
    using SeltaVel.Ftd.Planets.Instances;
    using SeltaVel.Localisation.Runtime.FileManagers.Files;
    using SeltaVel.ScriptableObjects;
    using SeltaVel.Ui;
    using SeltaVel.Ui.Consoles.Interpretters;
    using SeltaVel.Ui.Consoles.Styles;
    using SeltaVel.Ui.HudSystem;
    using SeltaVel.Ui.Tips;
    using SeltaVel.Ui.Special.ExplodingTexts;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// GUI shown while a battle runs; it reads the orchestrator passed to the base constructor
    /// through _battleOrchestrator.
    /// </summary>
    public class BattleOrchestratorRunningGui : RunningGuiBase
    {
        public BattleOrchestratorRunningGui(BattleOrchestrator BO)
            : base(BO)
        {
            // The style set loaded here supplies every GUIStyle that both panels use.
            _s = LazyLoader.PrepGui.Get();
            // The bar width is fixed at 30% of the screen width when this object is built, e.g.
            // 576 px on a 1920 px screen, and does not follow a later resize.
            _barView = new FleetStrengthBarView(ConsoleStyles.Instance.RimPlusBorderPixels, (float)((double)Screen.width * 0.30000001192092896), true);
            // Gui_Settings takes the panel width and label height from this measurement of the
            // battle-size label on every pass.
            _sizer = new SizeRequiredFinder(_s.STYLE_BattleScaleText, new GUIContent(_locFile.Get("GUI_BattleSize", "Battle size (adjust using slider)", true)))
            {
                XFactor = 1.2f
            };
        }

        /// <summary>
        /// onMap is not used; the settings panel is drawn first, then the strength bar.
        /// </summary>
        public override void GUIEntry(bool onMap)
        {
            Gui_Settings();
            _barView.DrawYourself();
        }

        /// <summary>
        /// Shared by all instances and loaded once by the static constructor below.
        /// </summary>
        public static ILocFile _locFile;

        private SO_BattlePrepGui _s;

        private FleetStrengthBarView _barView = null;

        private SizeRequiredFinder _sizer;

        static BattleOrchestratorRunningGui()
        {
            _locFile = Localisation.Loc.GetFile("Game_BattleOrchestration_RunningGUI");
        }

        /// <summary>
        /// The panel is 5.5 label heights tall, e.g. 110 px for a 20 px label, which holds the
        /// title, slider, value and button.
        /// </summary>
        private void Gui_Settings()
        {
            float panelWidth;
            float labelHeight;
            _sizer.FindSizes(out panelWidth, out labelHeight);
            Rect rect = ConsoleStyles.Instance.GetRect(RectPosition.TopRight, panelWidth, labelHeight * 5.5f);
            GUILayout.BeginArea(rect, new GUIContent(string.Empty, "settings"), this._s.STYLE_ForceOrderedListPanel);
            float maxBattlePoints = this._battleOrchestrator.BattleForceManager.TotalForcePoints();
            // Caps the slider's top at 200000, however many force points exist.
            maxBattlePoints = Mathf.Min(maxBattlePoints, 200000f);
            GUILayout.Label(_locFile.Get("Label_BattleSize", "Battle size (adjust using slider)", true), this._s.STYLE_BattleScaleText, new GUILayoutOption[0]);
            // The lower bound is the smaller of 10000 and half the top: a total of 15000 gives a
            // range of 7500 to 15000, while 200000 gives 10000 to 200000. The slider's value is
            // passed on every pass, changed or not.
            SettingsChangeSync.ChangeAllowableBattlePoints(GUILayout.HorizontalSlider(InstanceSpecification.i.Header.CommonSettings.AllowableBattlePoints, Mathf.Min(10000f, maxBattlePoints / 2f), maxBattlePoints, new GUILayoutOption[0]));
            // Shows the setting in thousands, divided by 1000 before Rounding.R1 is applied.
            GUILayout.Label(_locFile.Format("Label_M3", "{0}k m³", new object[]{
            Rounding.R1(InstanceSpecification.i.Header.CommonSettings.AllowableBattlePoints / 1000f)
        }), this._s.STYLE_BattleScaleText, new GUILayoutOption[0]);
            GUILayout.FlexibleSpace();
            // The "endBattle" tooltip string is what the check after EndArea looks for; a second
            // click closes the summary again.
            if (GUILayout.Button(new GUIContent(_locFile.Get("Button_ViewBattleEndOptions", "View battle end options", true), "endBattle"), this._s.STYLE_CancelBattle, new GUILayoutOption[0]))
            {
                GUISoundManager.GetSingleton().PlayBeep();
                this.ConsideringEndingBattle = !this.ConsideringEndingBattle;
            }
            GUILayout.EndArea();
            // GUI.tooltip holds the tooltip of the control under the mouse, so this shows the hint
            // only while hovering the end-battle button.
            if (GUI.tooltip == "endBattle")
            {
                TipDisplayer.Instance.SetTip(new SeltaVel.Ui.Tips.ToolTip(_locFile.Get("Tip_ResultsOf", "See the results of a battle end at this point, and decide whether to end battle or not", true), 200f));
            }
            // The end-battle outcome is recalculated on every pass while the summary is open, so
            // it tracks the battle as it changes.
            if (this.ConsideringEndingBattle)
            {
                this.Gui_EndBattleSummary(this._battleOrchestrator.EndBattle(true));
            }
        }

        /// <summary>
        /// Draws a centred panel, half the screen wide and 60% high, with three sections: blockaded
        /// fleets, suppressed forces and the combined casualty list, then the confirm and cancel
        /// buttons.
        /// </summary>
        public void Gui_EndBattleSummary(EndBattleInfo I)
        {
            Rect position = new Rect((float)((double)Screen.width * 0.25), (float)((double)Screen.height * 0.20000000298023224), (float)((double)Screen.width * 0.5), (float)((double)Screen.height * 0.60000002384185791));
            GUILayout.BeginArea(position, new GUIContent(_locFile.Get("Area_BattleEndAffects", "Battle end affects", true), "affects"), this._s.STYLE_EndBattleSummaryPanel);
            this._endSummaryScroll = GUILayout.BeginScrollView(this._endSummaryScroll, new GUILayoutOption[0]);
            GUILayout.Label(_locFile.Get("Label_FleetsLost", "Fleets lost to the enemy during the retreat", true), this._s.STYLE_SummaryHeader, new GUILayoutOption[0]);
            // Gathers forces from both sections; a force can arrive twice, so the list is
            // deduplicated before it is shown.
            List<IBattleForce> forcesLost = new List<IBattleForce>();
            if (I.ToRetreat.Count == 0)
            {
                GUILayout.Label(_locFile.Get("Label_NoFleets", "No fleets are blockaded and all will be able to escape the enemy's clutches", true), this._s.STYLE_SummaryText, new GUILayoutOption[0]);
            }
            else
            {
                using (List<RetreatInfo>.Enumerator enumerator = I.ToRetreat.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        RetreatInfo info = enumerator.Current;
                        // Only the wording differs: whether the blockaded fleet took part in the
                        // fight or was just caught by the battling fleet.
                        if (info.WasInBattle)
                        {
                            GUILayout.Label(_locFile.Format("Label_ConfusionAllConstructs", "<color=cyan>{0}</color> is blockaded by <color=red>{1}</color> and in the confusion all constructs will be destroyed. The blueprints will remain for rebuilding.", new object[]{
                            info.F.Name,
                            info.FBy.Name
                        }), this._s.STYLE_SummaryTextWarning, new GUILayoutOption[0]);
                        }
                        else
                        {
                            GUILayout.Label(_locFile.Format("Label_BattleIsBlockaded", "Despite not being directly involved in the battle <color=cyan>{0}</color> is blockaded by the battling fleet <color=red>{1}</color> and in the confusion all constructs will be destroyed. The blueprints will remain for rebuilding.", new object[]{
                            info.F.Name,
                            info.FBy.Name
                        }), this._s.STYLE_SummaryTextWarning, new GUILayoutOption[0]);
                        }
                        // Every force of a blockaded fleet counts as lost, not only damaged ones.
                        foreach (IBattleForce item in info.F.BattleForces)
                        {
                            forcesLost.Add(item);
                        }
                    }
                }
            }
            GUILayout.Label(_locFile.Get("Label_ForcesLostToSuppression", "Forces lost to the enemy due to suppression", true), this._s.STYLE_SummaryHeader, new GUILayoutOption[0]);
            if (I.ToLoseToSupression.Count == 0)
            {
                GUILayout.Label(_locFile.Get("Label_NoForcesAreSuppressed", "No forces are suppressed so all can escape unless their fleet is blockaded. Suppression happens when a unit has lost more than 10% health in the last 15 seconds.", true), this._s.STYLE_SummaryText, new GUILayoutOption[0]);
            }
            else
            {
                foreach (SupressionInfo k in I.ToLoseToSupression)
                {
                    GUILayout.Label(_locFile.Format("Label_OfFleetIsSuppressed", "<color=cyan>{0}</color> of fleet {1} is suppressed and cannot escape combat. It will be destroyed. The blueprint will remain for rebuilding.", new object[]{k.f.GetNameWithStatusColored(false), k.f.BattleFleet.Name}), this._s.STYLE_SummaryTextWarning, new GUILayoutOption[0]);
                    forcesLost.Add(k.f);
                }
            }
            GUILayout.Label(_locFile.Get("Label_ExpectedCasualties", "Expected casualties", true), this._s.STYLE_SummaryHeader, new GUILayoutOption[0]);
            // A force that is both suppressed and in a blockaded fleet is listed once.
            forcesLost = forcesLost.Distinct<IBattleForce>().ToList<IBattleForce>();
            if (forcesLost.Count == 0)
            {
                GUILayout.Label(_locFile.Get("Label_NoForcesWillBeDestroyed", "No forces will be destroyed if you leave battle now", true), this._s.STYLE_SummaryText, new GUILayoutOption[0]);
            }
            else
            {
                GUILayout.Label(_locFile.Format("Label_YoullLose", "You'll lose: {0}", new object[]{
                Strings.CommaSeparate<IBattleForce>(forcesLost, (IBattleForce f) => f.GetNameWithStatusColored(false), true)
            }), this._s.STYLE_SummaryTextWarning, new GUILayoutOption[0]);
            }
            GUILayout.FlexibleSpace();
            GUILayout.BeginHorizontal(new GUILayoutOption[0]);
            // Confirming clears the flag before asking BattleOrchestratorSync to end the battle
            // early, so the summary closes either way.
            if (GUILayout.Button(_locFile.Get("Button_EndTheBattle", "End the battle!", true), this._s.STYLE_EndBattleButton, new GUILayoutOption[0]))
            {
                this.ConsideringEndingBattle = false;
                BattleOrchestratorSync.Instance.EndBattleEarly();
                GUISoundManager.GetSingleton().PlayBeep();
            }
            if (GUILayout.Button(_locFile.Get("Button_Cancel", "Cancel", true), this._s.STYLE_CancelEndBattleButton, new GUILayoutOption[0]))
            {
                this.ConsideringEndingBattle = false;
                GUISoundManager.GetSingleton().PlayBeep();
            }
            GUILayout.EndHorizontal();
            // The scroll view is closed before the area because GUILayout Begin/End calls must
            // nest in reverse order.
            GUILayout.EndScrollView();
            GUILayout.EndArea();
        }

        /// <summary>
        /// Scroll position kept between passes so the summary does not jump back to the top.
        /// </summary>
        private Vector2 _endSummaryScroll;
    }

    /// <summary>
    /// Outcome of ending a battle: which fleets retreat under blockade, which forces reset, which
    /// are lost to suppression, and the merits and timer used when awarding.
    /// </summary>
    public class EndBattleInfo
    {
        public EndBattleInfo()
        {
        }

        public List<RetreatInfo> ToRetreat = new List<RetreatInfo>();

        public List<ResetInfo> ToReset = new List<ResetInfo>();

        public List<SupressionInfo> ToLoseToSupression = new List<SupressionInfo>();

        public MeritsCalculation MeritsAwarded { get; internal set; }

        public GameTime BattleTimer { get; set; }

        /// <summary>
        /// A fleet already listed is ignored, so its first blockader and wasInBattle value are
        /// kept.
        /// </summary>
        public void AddRetreating(IBattleFleet F, IBlockadingFleet FBy, bool wasInBattle)
        {
            if (!ToRetreat.Any((RetreatInfo t) => t.F == F))
            {
                ToRetreat.Add(new RetreatInfo(F, FBy, wasInBattle));
            }
        }

        /// <summary>
        /// Resets are not deduplicated; each one added runs once in PerformTheBattleEnd.
        /// </summary>
        public void AddResetInfo(ResetInfo i)
        {
            ToReset.Add(i);
        }

        /// <summary>
        /// A force already in the suppression list is skipped.
        /// </summary>
        public void AddSuppressedForce(IBattleForce f)
        {
            if (ToLoseToSupression.All((SupressionInfo t) => t.f != f))
            {
                ToLoseToSupression.Add(new SupressionInfo(f));
            }
        }

        public static ILocFile _locFile;

        static EndBattleInfo()
        {
            _locFile = Localisation.Loc.GetFile("Game_BattleOrchestration_EndBattleInfo");
        }

        /// <summary>
        /// Order: award merits and stats, return the orchestrator to idle with a new
        /// BattleForceManager, play end effects, finish the strength assessment, then run resets,
        /// retreats and suppressions.
        /// </summary>
        public void PerformTheBattleEnd()
        {
            try
            {
                // Without a merits calculation, neither merits nor battle-concluded stats are
                // recorded.
                if (MeritsAwarded != null)
                {
                    MeritsAwarded.Award();
                    FtdAchievementAndStatListener.Instance.BattleConcluded(MeritsAwarded.EnemyDestroyed, BattleTimer.Since);
                }
            }
            catch (Exception exception)
            {
                AdvLogger.LogException("Unhandled exception in merit award", exception);
            }

            BattleOrchestrator.Instance.BattleState = BattleState.Idle;
            BattleOrchestrator.Instance.BattleForceManager = new BattleForceManager();
            // Clearing the flag closes the end-battle summary if it was open.
            BattleOrchestrator.Instance.RunningGui.ConsideringEndingBattle = false;

            try
            {
                ExplodingTextOverlay.GetSingleton().DisplayText(_locFile.Get("Display_BattleFinished", "Battle Finished!", true), 2f);
                AdvMusicPlayer.GetSingleton().TriggerAgain("Battle ended");
                // Victory music plays only when no fleet retreats and no force is lost to
                // suppression.
                if (this.ToRetreat.Count == 0 && this.ToLoseToSupression.Count == 0)
                {
                    AdvMusicPlayer.GetSingleton().TriggerSpecial(new MusicRequest("#victory[10]"), "Victory music");
                }
            }
            catch (Exception exception)
            {
                AdvLogger.LogException("Unhandled exception in battle end effects", exception);
            }

            try
            {
                InstanceSpecification.i.Progression.StrengthAssessment.BattleDone();
                AdvLogger.LogInfo(InstanceSpecification.i.Progression.StrengthAssessment.GetResultsToPrint(InstanceSpecification.i.Header.CommonSettings.KillToDeathDesired));
            }
            catch (Exception exception)
            {
                AdvLogger.LogException("Unhandled exception in strength assessment", exception);
            }
            
            // Each reset has its own try/catch, so one failing force does not stop the rest.
            for (int i = 0; i < ToReset.Count; i++)
            {
                ResetInfo resetInfo = ToReset[i];
                try
                {
                    resetInfo.Do();
                }
                catch (Exception exception)
                {
                    AdvLogger.LogException("Unhandled exception in force reset", exception);
                }

            }

            // Resets run on every machine, but retreats and suppressions are skipped when
            // Net.IsClient is true.
            if (!Net.IsClient)
            {
                for (int i = 0; i < ToRetreat.Count; i++)
                {
                    RetreatInfo resetInfo = ToRetreat[i];
                    try
                    {
                        resetInfo.Do();
                    }
                    catch (Exception exception)
                    {
                        AdvLogger.LogException("Unhandled exception in force retreat", exception);
                    }

                }

                for (int i = 0; i < ToLoseToSupression.Count; i++)
                {
                    SupressionInfo supressionInfo = ToLoseToSupression[i];
                    try
                    {
                        supressionInfo.Do();
                    }
                    catch (Exception exception)
                    {
                        AdvLogger.LogException("Unhandled exception in force suppression", exception);
                    }
                }
            }
        }
    }
}
