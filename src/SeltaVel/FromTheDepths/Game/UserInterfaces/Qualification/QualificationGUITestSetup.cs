/*
 * Draws the test setup screen as three panels, mode selection, mode options and launcher, each a
 * GUILayout area at a rectangle taken from SO. Show asks the test manager once per pass whether
 * the test specification may be edited and hands that flag to all three panels. When editing is
 * not allowed, the panels show the current choices without letting them change. Edits are written
 * straight into the test specification and its first test unit spec. The launch buttons start one
 * to four tests and switch to the monitor tab when the start succeeds.
 */
using SeltaVel.Core.UiSounds;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using UnityEngine;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces.Qualification
{
	public class QualificationGUITestSetup : QualificationSubGUI
	{
		static QualificationGUITestSetup()
		{
			// Loaded once when the type is first used and shared by all instances.
			QualificationGUITestSetup._locFile = Loc.GetFile("Qualification_QualGUI_Monitor");
		}

		public void Show()
		{
			// The flag is read once, so all three panels agree within the same pass even if a
			// button drawn earlier changes the manager's state.
			bool editable = this.iTestManager.CanTestSpecBeEdited();
			this.TestModeSelection(editable);
			this.TestModeOptions(editable);
			this.TestModeLauncher(editable);
		}

		/// <summary>
		/// Shows the test type toggle when editable; otherwise it shows a button that resets the
		/// specification and the recorded results.
		/// </summary>
		private void TestModeSelection(bool editable)
		{
			I_GUI_QualTestSpec testSpecificationGUIInterface = this.iTestManager.GetTestSpecificationGUIInterface();
			// Runs on every pass before the toggle below reads the test type.
			testSpecificationGUIInterface.SetDefaultTestTypeIfNoneSelected();
			GUILayout.BeginArea(this.SO.R_testModeSelectionPanel, QualificationGUITestSetup._locFile.Get("Area_ModeSelection", "Mode selection", true), GUI.skin.window);
			if (editable)
			{
				// The toggle is drawn ticked when this type is the current one, and
				// GUILayout.Toggle returns the state after any click.
				bool ticked = GUILayout.Toggle(testSpecificationGUIInterface.GetTestType() == enumQualTestType.DamageAndAccuracyUnderFire, QualificationGUITestSetup._locFile.Get("Toggle_DamagePotentialUnderFire", "Damage potential under fire", true), new GUILayoutOption[0]);
				// Only a change from another type to this one is written. Unticking the only
				// option writes nothing, so the type cannot be cleared from here.
				if (testSpecificationGUIInterface.GetTestType() != enumQualTestType.DamageAndAccuracyUnderFire && ticked)
				{
					testSpecificationGUIInterface.SetTestType(enumQualTestType.DamageAndAccuracyUnderFire);
				}
			}
			else if (GUILayout.Button(QualificationGUITestSetup._locFile.Get("Button_ClearAllRecordedTestResults", "Cannot edit the test specification whilst tests are in progress. Click here to wipe the test specification and clear all recorded test results.", true), this.SO.ResetButton, new GUILayoutOption[0]))
			{
				// FullReset reports success, and that result picks the beep or the failure sound.
				if (this.iTestManager.FullReset())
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

		private void TestModeOptions(bool editable)
		{
			GUILayout.BeginArea(this.SO.R_testModeOptionsPanel, QualificationGUITestSetup._locFile.Get("Area_Options", "Options", true), GUI.skin.window);
			I_GUI_QualTestSpec testSpecificationGUIInterface = this.iTestManager.GetTestSpecificationGUIInterface();
			// Only the damage-and-accuracy type has options; for any other type this panel stays
			// empty apart from its title.
			if (testSpecificationGUIInterface.GetTestType() == enumQualTestType.DamageAndAccuracyUnderFire)
			{
				this.TestModeOptions_DamageAndAccuracyUnderFire(editable);
			}
			GUILayout.EndArea();
		}

		/// <summary>
		/// Draws the target altitude choice for the first test unit spec as a row of five toggles
		/// that act like radio buttons. When editing is not allowed, only the current altitude is
		/// drawn, centred by a flexible space on each side.
		/// </summary>
		public void TestModeOptions_DamageAndAccuracyUnderFire(bool editable)
		{
			I_GUI_QualTestSpec testSpecificationGUIInterface = this.iTestManager.GetTestSpecificationGUIInterface();
			I_GUI_TestUnitManager testUnitManagerGUIInterface = testSpecificationGUIInterface.GetTestUnitManagerGUIInterface();
			// With no test units there is no spec to show or edit, so nothing is drawn inside the
			// panel.
			if (testUnitManagerGUIInterface.TestUnitCount == 0)
			{
				return;
			}
			TestUnitSpec testUnitSpec = testUnitManagerGUIInterface.GetTestUnitSpec(0);
			GUILayout.Box(QualificationGUITestSetup._locFile.Get("Box_AttackTargetDummy", "Attack a synthetic target dummy whilst withstanding increasing levels of hostile fire. Points are awarded based on the damage of shells, missiles and laser beams and their (closest recorded) proximity to the synthetic target", true), new GUILayoutOption[0]);
			GUILayout.Label(QualificationGUITestSetup._locFile.Get("Label_ChooseTargetAltitude", "Choose the altitude of the target", true), new GUILayoutOption[0]);
			// These flags stay false when editing is not allowed, so the write-back at the end of
			// the method changes nothing in that case.
			bool underwaterTicked = false;
			bool seaLevelTicked = false;
			bool lowAirTicked = false;
			bool highAirTicked = false;
			bool spaceTicked = false;
			GUILayout.BeginHorizontal(new GUILayoutOption[0]);
			if (editable)
			{
				underwaterTicked = GUILayout.Toggle(testUnitSpec.SpawnAltitude == enumTestSpawnAltitde.UnderWater, QualificationGUITestSetup._locFile.Get("Toggle_Underwater", "Underwater", true), new GUILayoutOption[0]);
				// The flexible spaces spread the five toggles evenly across the row.
				GUILayout.FlexibleSpace();
				seaLevelTicked = GUILayout.Toggle(testUnitSpec.SpawnAltitude == enumTestSpawnAltitde.SeaLevel, QualificationGUITestSetup._locFile.Get("Toggle_SeaLevel", "Sea level", true), new GUILayoutOption[0]);
				GUILayout.FlexibleSpace();
				lowAirTicked = GUILayout.Toggle(testUnitSpec.SpawnAltitude == enumTestSpawnAltitde.LowAir, QualificationGUITestSetup._locFile.Get("Toggle_LowAir", "Low Air", true), new GUILayoutOption[0]);
				GUILayout.FlexibleSpace();
				highAirTicked = GUILayout.Toggle(testUnitSpec.SpawnAltitude == enumTestSpawnAltitde.HighAir, QualificationGUITestSetup._locFile.Get("Toggle_HighAir", "High Air", true), new GUILayoutOption[0]);
				GUILayout.FlexibleSpace();
				spaceTicked = GUILayout.Toggle(testUnitSpec.SpawnAltitude == enumTestSpawnAltitde.Space, QualificationGUITestSetup._locFile.Get("Toggle_Space", "Space", true), new GUILayoutOption[0]);
				GUILayout.FlexibleSpace();
			}
			else
			{
				GUILayout.FlexibleSpace();
				// Read-only view: one ticked toggle whose return value is ignored, so clicks have
				// no effect.
				if (testUnitSpec.SpawnAltitude == enumTestSpawnAltitde.UnderWater)
				{
					GUILayout.Toggle(true, QualificationGUITestSetup._locFile.Get("Toggle_Underwater", "Underwater", true), new GUILayoutOption[0]);
				}
				else if (testUnitSpec.SpawnAltitude == enumTestSpawnAltitde.SeaLevel)
				{
					GUILayout.Toggle(true, QualificationGUITestSetup._locFile.Get("Toggle_SeaLevel", "Sea level", true), new GUILayoutOption[0]);
				}
				else if (testUnitSpec.SpawnAltitude == enumTestSpawnAltitde.LowAir)
				{
					GUILayout.Toggle(true, QualificationGUITestSetup._locFile.Get("Toggle_LowAir", "Low Air", true), new GUILayoutOption[0]);
				}
				else if (testUnitSpec.SpawnAltitude == enumTestSpawnAltitde.HighAir)
				{
					GUILayout.Toggle(true, QualificationGUITestSetup._locFile.Get("Toggle_HighAir", "High Air", true), new GUILayoutOption[0]);
				}
				else if (testUnitSpec.SpawnAltitude == enumTestSpawnAltitde.Space)
				{
					GUILayout.Toggle(true, QualificationGUITestSetup._locFile.Get("Toggle_Space", "Space", true), new GUILayoutOption[0]);
				}
				GUILayout.FlexibleSpace();
			}
			GUILayout.EndHorizontal();
			// Each check needs the altitude to differ from the current one, so the toggle that was
			// already ticked, which stays true, does not count. The first newly ticked toggle wins
			// and the method returns. Example: the current altitude is SeaLevel and the user
			// clicks Space. seaLevelTicked is true but matches the current value, so it is passed
			// over; spaceTicked is true and differs, so Space is stored. Unticking the current
			// toggle leaves the altitude unchanged.
			if (testUnitSpec.SpawnAltitude != enumTestSpawnAltitde.UnderWater && underwaterTicked)
			{
				testUnitSpec.SpawnAltitude = enumTestSpawnAltitde.UnderWater;
				return;
			}
			if (testUnitSpec.SpawnAltitude != enumTestSpawnAltitde.SeaLevel && seaLevelTicked)
			{
				testUnitSpec.SpawnAltitude = enumTestSpawnAltitde.SeaLevel;
				return;
			}
			if (testUnitSpec.SpawnAltitude != enumTestSpawnAltitde.LowAir && lowAirTicked)
			{
				testUnitSpec.SpawnAltitude = enumTestSpawnAltitde.LowAir;
				return;
			}
			if (testUnitSpec.SpawnAltitude != enumTestSpawnAltitde.HighAir && highAirTicked)
			{
				testUnitSpec.SpawnAltitude = enumTestSpawnAltitde.HighAir;
				return;
			}
			if (testUnitSpec.SpawnAltitude != enumTestSpawnAltitde.Space && spaceTicked)
			{
				testUnitSpec.SpawnAltitude = enumTestSpawnAltitde.Space;
			}
		}

		/// <summary>
		/// Shows a box for each reason that blocks a launch, and shows the launch buttons only when
		/// there is no such reason.
		/// </summary>
		private void TestModeLauncher(bool editable)
		{
			GUILayout.BeginArea(this.SO.R_testModeLauncherPanel, QualificationGUITestSetup._locFile.Get("Area_Launcher", "Launcher", true), GUI.skin.window);
			I_GUI_QualTestSpec testSpecificationGUIInterface = this.iTestManager.GetTestSpecificationGUIInterface();
			I_GUI_VUTManager vUTManagerGUIInterface = testSpecificationGUIInterface.GetVUTManagerGUIInterface();
			bool launchBlocked = false;
			if (vUTManagerGUIInterface.VutCount == 0)
			{
				GUILayout.Box(QualificationGUITestSetup._locFile.Get("Box_NoVehicleSelectedToTest", "No vehicle selected to test", true), new GUILayoutOption[0]);
				launchBlocked = true;
			}
			if (testSpecificationGUIInterface.GetTestType() == enumQualTestType.None)
			{
				GUILayout.Box(QualificationGUITestSetup._locFile.Get("Box_NoTestTypeSelected", "No test type selected", true), new GUILayoutOption[0]);
				launchBlocked = true;
			}
			// If even one more test cannot be launched, no launch button is shown at all.
			if (!this.iTestManager.CanTestsBeLaunched(1))
			{
				GUILayout.Box(QualificationGUITestSetup._locFile.Get("Box_TooManyTestsRunning", "There are too many tests <i>running</i> to launch a new one", true), new GUILayoutOption[0]);
				launchBlocked = true;
			}
			if (!launchBlocked)
			{
				GUILayout.BeginHorizontal(new GUILayoutOption[0]);
				if (GUILayout.Button(QualificationGUITestSetup._locFile.Get("Button_BeginTest", "Begin test", true), new GUILayoutOption[0]))
				{
					if (this.iTestManager.BeginTests(1))
					{
						GUISoundManager.GetSingleton().PlayBeep();
						// The view moves to the monitor only after BeginTests succeeds; on failure
						// the user stays on this tab and hears the failure sound.
						this.iMainGUI.ChangeTab(enumQualGUITab.Monitor);
					}
					else
					{
						GUISoundManager.GetSingleton().PlayFailure();
					}
				}
				// A larger batch gets a button only if the manager can take that many tests.
				// Because && short-circuits, the button is not drawn at all otherwise.
				if (this.iTestManager.CanTestsBeLaunched(2) && GUILayout.Button(QualificationGUITestSetup._locFile.Get("Button_BeginTwoTests", "Begin two tests", true), new GUILayoutOption[0]))
				{
					if (this.iTestManager.BeginTests(2))
					{
						GUISoundManager.GetSingleton().PlayBeep();
						this.iMainGUI.ChangeTab(enumQualGUITab.Monitor);
					}
					else
					{
						GUISoundManager.GetSingleton().PlayFailure();
					}
				}
				if (this.iTestManager.CanTestsBeLaunched(3) && GUILayout.Button(QualificationGUITestSetup._locFile.Get("Button_BeginThreeTests", "Begin three tests", true), new GUILayoutOption[0]))
				{
					if (this.iTestManager.BeginTests(3))
					{
						GUISoundManager.GetSingleton().PlayBeep();
						this.iMainGUI.ChangeTab(enumQualGUITab.Monitor);
					}
					else
					{
						GUISoundManager.GetSingleton().PlayFailure();
					}
				}
				// Four is the largest batch offered here.
				if (this.iTestManager.CanTestsBeLaunched(4) && GUILayout.Button(QualificationGUITestSetup._locFile.Get("Button_BeginFourTests", "Begin four tests", true), new GUILayoutOption[0]))
				{
					if (this.iTestManager.BeginTests(4))
					{
						GUISoundManager.GetSingleton().PlayBeep();
						this.iMainGUI.ChangeTab(enumQualGUITab.Monitor);
					}
					else
					{
						GUISoundManager.GetSingleton().PlayFailure();
					}
				}
				GUILayout.EndHorizontal();
			}
			GUILayout.EndArea();
		}

		/// <summary>
		/// Shared localisation file, set by the static constructor.
		/// </summary>
		public static ILocFile _locFile;
	}
}
