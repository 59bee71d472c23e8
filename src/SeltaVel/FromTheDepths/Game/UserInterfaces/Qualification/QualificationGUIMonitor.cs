/*
 * Draws the qualification monitor screen with Unity's immediate-mode GUILayout, reading all test
 * data from the inherited iTestManager and placing panels at rectangles taken from SO. Show walks
 * the test instances twice: once for running tests, or for a panel that offers a return to test
 * setup when none run, and once for finished tests. It then adds a score summary. ShowOverlay
 * draws only the running tests, in a shorter form with no end button. Each Begin call is paired
 * with its End call in the same pass, because GUILayout needs balanced areas and scroll views.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.UiSounds;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces.Qualification
{
	public class QualificationGUIMonitor : QualificationSubGUI
	{
		static QualificationGUIMonitor()
		{
			// The localisation file is loaded once per type, before first use, and shared by every
			// instance.
			QualificationGUIMonitor._locFile = Loc.GetFile("Qualification_QualGUI_Monitor");
		}

		public void ShowOverlay()
		{
			int testIndex = 0;
			int testCount = this.iTestManager.TestCount;
			// The area is opened and closed even when nothing runs, which keeps Begin and End
			// balanced for this GUI pass.
			GUILayout.BeginArea(this.SO.R_inProgressOverlay, "");
			if (this.iTestManager.GetRunningTestCount() > 0)
			{
				testIndex = 0;
				while (testIndex < testCount)
				{
					QualTestInstance testInstance = this.iTestManager.GetTestInstance(testIndex);
					// Finished instances are skipped here; only Show lists them.
					if (testInstance.Running)
					{
						this.ShowRunning(testInstance, testIndex, false);
					}
					testIndex++;
				}
			}
			GUILayout.EndArea();
		}

		public void Show()
		{
			int testIndex = 0;
			int testCount = this.iTestManager.TestCount;
			if (this.iTestManager.GetRunningTestCount() == 0)
			{
				GUILayout.BeginArea(this.SO.R_noTestsPanel, QualificationGUIMonitor._locFile.Get("Area_NoTestsRunning", "No tests running", true), GUI.skin.window);
				if (GUILayout.Button(QualificationGUIMonitor._locFile.Get("Button_ToReturnToTestSetup", "No tests are currently running. Click here to return to <i>Test Setup</i> and launch a new test.", true), new GUILayoutOption[0]))
				{
					// ChangeTab reports whether the switch happened, and the sound tells the user
					// which way it went.
					if (this.iMainGUI.ChangeTab(enumQualGUITab.TestSetup))
					{
						GUISoundManager.GetSingleton().PlayBeep();
					}
					else
					{
						GUISoundManager.GetSingleton().PlayFailure();
					}
				}
				GUILayout.EndArea();
			}
			else
			{
				GUILayout.BeginArea(this.SO.R_inProgress);
				// Scroll offsets live in fields because immediate-mode GUI keeps no state between
				// frames; the running and finished lists each keep their own offset.
				this._scrollPosition = GUILayout.BeginScrollView(this._scrollPosition, new GUILayoutOption[0]);
				testIndex = 0;
				while (testIndex < testCount)
				{
					QualTestInstance testInstance = this.iTestManager.GetTestInstance(testIndex);
					if (testInstance.Running)
					{
						// Passing true shows four latest scores and the end button for each
						// running test.
						this.ShowRunning(testInstance, testIndex, true);
					}
					testIndex++;
				}
				GUILayout.EndScrollView();
				GUILayout.EndArea();
			}
			// The finished list is drawn whether or not any test is running.
			GUILayout.BeginArea(this.SO.R_finished);
			this._scrollPosition2 = GUILayout.BeginScrollView(this._scrollPosition2, new GUILayoutOption[0]);
			testIndex = 0;
			while (testIndex < testCount)
			{
				QualTestInstance testInstance = this.iTestManager.GetTestInstance(testIndex);
				if (!testInstance.Running)
				{
					this.ShowFinished(testInstance, testIndex);
				}
				testIndex++;
			}
			GUILayout.EndScrollView();
			GUILayout.EndArea();
			this.ShowTotalScore();
		}

		/// <summary>
		/// Draws nothing until at least one test has started. The efficiency figure is an average
		/// score divided by the total resource cost of all vehicles under test; for example, an
		/// average of 500 over a cost of 250 gives 2 before R2 rounding.
		/// </summary>
		private void ShowTotalScore()
		{
			float averageScore = this.iTestManager.GetAverageScore(false);
			float overallAverageScore = this.iTestManager.GetAverageScore(true);
			int completedTestCount = this.iTestManager.GetCompletedTestCount();
			int runningTestCount = this.iTestManager.GetRunningTestCount();
			int startedTestCount = completedTestCount + runningTestCount;
			if (startedTestCount == 0)
			{
				return;
			}
			GUILayout.BeginArea(this.SO.R_averageScore, QualificationGUIMonitor._locFile.Get("Area_TotalScore", "Total Score", true), GUI.skin.window);
			if (completedTestCount > 0)
			{
				float completedCostEfficiency = averageScore / this.iTestManager.GetTestSpecificationGUIInterface().GetVUTManagerGUIInterface().GetTotalResourceCostOfAllVUTs();
				GUILayout.Box(QualificationGUIMonitor._locFile.Format("Box_AverageScoreFinished", "Average score of {0} across {1} completed tests (Standard deviation of {2}). This gives a <i>Combat Efficiency Score</i> (based on resource cost) of {3}", new object[]
				{
					Rounding.R0(averageScore),
					completedTestCount,
					this.iTestManager.GetSTDScore(),
					Rounding.R2(completedCostEfficiency)
				}), new GUILayoutOption[0]);
			}
			// This line appears only while at least one test runs, and it counts running and
			// completed tests together as startedTestCount.
			if (runningTestCount > 0)
			{
				float overallCostEfficiency = overallAverageScore / this.iTestManager.GetTestSpecificationGUIInterface().GetVUTManagerGUIInterface().GetTotalResourceCostOfAllVUTs();
				GUILayout.Box(QualificationGUIMonitor._locFile.Format("Box_AverageScore", "Average score of {0} across {1} tests (running and completed). This gives a <i>Combat Efficiency Score</i> (based on resource cost) of {2}", new object[]
				{
					Rounding.R0(overallAverageScore),
					startedTestCount,
					Rounding.R2(overallCostEfficiency)
				}), new GUILayoutOption[0]);
			}
			if (completedTestCount > 0)
			{
				// Saving is offered only when exactly one vehicle is under test; otherwise a red
				// button explains why, and pressing it only plays the failure sound.
				if (this.iTestManager.GetTestSpecificationGUIInterface().GetVUTManagerGUIInterface().VutCount == 1)
				{
					if (GUILayout.Button(QualificationGUIMonitor._locFile.Get("Button_SaveScore", "Save your score to the blueprint file", true), new GUILayoutOption[0]))
					{
						if (this.iTestManager.SaveTestResults())
						{
							GUISoundManager.GetSingleton().PlayBeep();
						}
						else
						{
							GUISoundManager.GetSingleton().PlayFailure();
						}
					}
				}
				else if (GUILayout.Button(QualificationGUIMonitor._locFile.Get("Button_OnlySave", "You can only save your score when you test a single vehicle", true), "buttonred", new GUILayoutOption[0]))
				{
					GUISoundManager.GetSingleton().PlayFailure();
				}
			}
			GUILayout.EndArea();
		}

		/// <summary>
		/// Draws one running test in a styled vertical box: health, score and run time, recent
		/// scores, and the first test unit's text. showCancelButton picks the full form, with four
		/// recent scores and an end button, over the overlay form, which shows one recent score.
		/// </summary>
		private void ShowRunning(QualTestInstance testInstance, int testIndex, bool showCancelButton = true)
		{
			GUILayout.BeginVertical(this.SO.VUTBoxStyle, new GUILayoutOption[0]);
			GUILayout.Box(testInstance.VutManager.GetVutHealthString(), new GUILayoutOption[0]);
			GUILayout.Box(QualificationGUIMonitor._locFile.Format("Box_ScoreRunTime", "Score: {0} points. Run time: {1} seconds", new object[]
			{
				Rounding.R0(testInstance.Score),
				Rounding.R0(testInstance.RunTime)
			}), new GUILayoutOption[0]);
			GUILayout.Box(testInstance.GetLatestScores(showCancelButton ? 4 : 1), new GUILayoutOption[0]);
			GUILayout.Box(testInstance.TestUnitManager.GetTestUnitString(0), new GUILayoutOption[0]);
			if (showCancelButton)
			{
				if (GUILayout.Button(QualificationGUIMonitor._locFile.Get("Button_EndThisTestInstance", "End This Test Instance", true), "buttonred", new GUILayoutOption[]
				{
					GUILayout.ExpandHeight(false)
				}))
				{
					// Clearing Running ends the instance from the GUI side, so on the next pass
					// Show lists it among the finished tests.
					testInstance.Running = false;
					GUISoundManager.GetSingleton().PlayBeep();
				}
			}
			GUILayout.EndVertical();
		}

		/// <summary>
		/// Finished tests show only their score and run time, each rounded with R0.
		/// </summary>
		private void ShowFinished(QualTestInstance testInstance, int testIndex)
		{
			GUILayout.BeginVertical(this.SO.VUTBoxStyle, new GUILayoutOption[0]);
			GUILayout.Box(QualificationGUIMonitor._locFile.Format("Box_Score", "Score: {0} points", new object[]
			{
				Rounding.R0(testInstance.Score)
			}), new GUILayoutOption[0]);
			GUILayout.Box(QualificationGUIMonitor._locFile.Format("Box_RunTime", "Run time: {0} seconds", new object[]
			{
				Rounding.R0(testInstance.RunTime)
			}), new GUILayoutOption[0]);
			GUILayout.EndVertical();
		}

		public static ILocFile _locFile;

		/// <summary>
		/// Scroll offset of the running-tests list, kept between frames.
		/// </summary>
		private Vector2 _scrollPosition;

		/// <summary>
		/// Scroll offset of the finished-tests list.
		/// </summary>
		private Vector2 _scrollPosition2;
	}
}
